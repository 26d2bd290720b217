using System;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Appender
{
	

	class XmlAppender 
	{
		static StreamWriter sw=null;
		static XmlNodeList nodesInDest=null;
						
		[STAThread]
		static void  Main (String[] args)
		{

			try
			{
				// The first argument is the script folder; the log file goes into its parent
				// folder, and without an argument the catch below writes to a null writer.
				string sDir = args[0];
				string ScriptFolderPath =sDir ;
				
				//Creating a StreamWriter to dump all the exceptions into a log file
				sw=new StreamWriter(sDir.Substring(0,sDir.LastIndexOf("\\") + 1) + "TestStudio.log");

				//Getting the Currently installed QTP Version dir
				string sDestPath = QTPInstalledPath();

				// The registry lookup returns null both when the key is missing and when the read
				// fails, so either case ends the run here, before any file is changed.
				if(sDestPath!=null)
					sDestPath+="\\dat\\swfconfig.xml";//Appending the config file path
				else
				{
					sw.WriteLine("Could not find the QuickTest Professional's installed path. Please check it");
					return;
				}

				
								
				//Creating a XmlDocument object and loading the destination xml file

				XmlDocument destXmlDocument = new XmlDocument();
				destXmlDocument.Load(sDestPath);

				//Creating a NodeList based on the destXmlDocument
				nodesInDest = destXmlDocument.GetElementsByTagName("Control");
				
				//Back up the existing config before appending
				BackUpConfig(sDestPath);

				string appenderDll=null;

				string VSHighest=GetVSHigherVersionInstalled();

				if (VSHighest!=null)
				{
                    // "7.1" gives the 1.1 servers; "8.0" and any newer matching version the 2.0 ones.
                    switch (VSHighest) {
                        case "7.1":
                            appenderDll="1.1";
                            break;
                        case "8.0":
                        default:
                            appenderDll="2.0";
                            break;
                        }
                }
				else
					appenderDll="1.1";
                
				//Concating the version specific XML file to the current file path
				ScriptFolderPath=ScriptFolderPath + "\\" + appenderDll + "\\swfconfig.xml";

				//Loading  the appropriate xml file
				XmlDocument sourceXmlDocument=new XmlDocument();
				sourceXmlDocument.Load(ScriptFolderPath);
				
				//Executing the Appender function
				Appender(sourceXmlDocument,destXmlDocument);
                //Saving the QTP config ftom memory to QTP XML file
				destXmlDocument.Save(sDestPath.Substring(0,sDestPath.LastIndexOf("\\") + 1) + "swfconfig.xml");
				//Executing the VersionSwitcher
				ExecVersionSwitcher(appenderDll,args[0].Substring(0,args[0].LastIndexOf("\\")));

			}
			catch(Exception e)
			{
				sw.WriteLine("Exception in Main...");
				sw.WriteLine(e.Message);
				if(e.InnerException!=null)
					sw.WriteLine(e.InnerException);
			}
			finally
			{
				sw.Close();
			}
		}
		static string GetVSHigherVersionInstalled()
		{
			try
			{
				//Get the VS.NET installation info from registry
				RegistryKey RK = Registry.LocalMachine;
				string subkey = @"SOFTWARE\Microsoft\VisualStudio";
				string strVSversnum=null;
				Regex r = new Regex(@"([7-9]\.[0-9])");

				RK=RK.OpenSubKey(subkey);
				// Subkeys come back in registry order and the last match wins, so "newest" depends
				// on that order rather than on a numeric comparison.
				foreach(string skey in RK.GetSubKeyNames())
					if(r.Match(skey).Success)
						strVSversnum=skey;
	            
				return strVSversnum;
			}
			catch(Exception e)
			{
				sw.WriteLine("Exception in GetVSHigherVersionInstalled....");
				sw.WriteLine(e.Message);
				return null;
			}
		}
		/* The Appender function takes in a source XmlDocument and a Destination XmlDocument
		 * Iterates thru the XmlNode in the source and appends the node to the destination XmlNode  
		 */
		static void Appender(XmlDocument sourceDocument,XmlDocument destDocument)
		{
			try
			{
				//Iterating thru the nodes in the sourceXml document
				foreach(XmlNode xmlNode in sourceDocument.DocumentElement.ChildNodes)
				{
					XmlNodeList destDocEleNodeList=destDocument.GetElementsByTagName("Controls");
					if(destDocEleNodeList.Count>0)
					{
						XmlNode controlsNode=destDocEleNodeList[0];

						XmlAttribute attr = null;

						// A Control node is copied only when no Control already in the installed
						// config matches its inner XML, ignoring case and treating "1.1" and "2.0"
						// as equal, so running the setup again adds no duplicates.
						if(xmlNode.Name.IndexOf("#")==-1 && xmlNode.Name.ToLower()=="control" && CheckNodeExistence(xmlNode)==false)
						{
						
						//Create node
							XmlElement elem = destDocument.CreateElement(xmlNode.Name);

						//Copy all attributes
							foreach (XmlAttribute item in xmlNode.Attributes)
							{
								attr = destDocument.CreateAttribute(item.Name);
								attr.Value = item.Value;
								elem.SetAttributeNode(attr);
							}

						//Copy all inner element
							elem.InnerXml=xmlNode.InnerXml;
						
						//Appending the node
							controlsNode.AppendChild(elem);
						}
						else
							continue;

					}
				}
			}
			catch(Exception e)
			{
				// An error here is only logged, so Main still saves whatever was appended before
				// the failure.
				sw.WriteLine("Exception in Appender...");
				sw.WriteLine(e.Message);
			}
		}
		/* The BackUpConfig backs up the swfconfig.xml into the ConfigBak folder beside the file it backs up
		 */ 
		static void BackUpConfig(string destPath)
		{
			try
			{
				//Getting the path for backup directory
				string sBakDir = destPath.Substring(0,destPath.LastIndexOf("\\") + 1) + "ConfigBak";
        
				//Creating a directory info object
				DirectoryInfo mydir = new DirectoryInfo(sBakDir);
    
				//Make sure the appropriate directory exists, if not create the directory
				if(!mydir.Exists)
					Directory.CreateDirectory(mydir.FullName);

				//Create a FileInfo object for the back up file

				FileInfo myFile=new FileInfo(mydir.FullName +"\\swfconfig.xml");
				//Check the existence of the backup file
				//Copy only if no backup exists yet
				if(!myFile.Exists)
					File.Copy(destPath,destPath.Substring(0,destPath.LastIndexOf("\\") + 1) + "ConfigBak\\swfconfig.xml",false);
			}
			catch(Exception e)
			{
				sw.WriteLine("Exception in BackUpConfig...");
				sw.WriteLine(e.Message);			
			}
		}
		static void ExecVersionSwitcher(string version,string appPath)
		{
			try
			{
				//Create a process object
				Process prcs=new Process();
				ProcessStartInfo psi = new ProcessStartInfo();
				// With UseShellExecute off, the switcher is found by its bare file name rather
				// than in appPath, and the setup waits until it exits.
				psi.FileName = "TestStudioVersionSwitcher.exe";
				psi.Arguments=version + " " + "\"" + appPath + "\"";
				psi.UseShellExecute = false;
				prcs.StartInfo=psi;
				prcs.Start();
				prcs.WaitForExit();
			}
			catch(Exception e)
			{
				sw.WriteLine("Exception in Executing Version Switcher...");
				sw.WriteLine(e.Message);
			}
		}
		/* This function returns the install path of the current Quick test professional	
		 * This path information is stored in the registry
		 */ 
		static string QTPInstalledPath()
		{
			//HKEY_LOCAL_MACHINE\SOFTWARE\Mercury Interactive\QuickTest Professional\CurrentVersion

			try
			{
				RegistryKey RK = Registry.LocalMachine;
				RK=RK.OpenSubKey("Software\\Mercury Interactive\\QuickTest Professional\\CurrentVersion");
				string path=null;
				if(RK!=null)
					path=RK.GetValue("QuickTest Professional").ToString();
				return path;
			}
			catch(Exception e)
			{
				sw.WriteLine("Exception in getting QTP Installed path...");
				sw.WriteLine(e.Message);
				return null;
			}
		}
		static bool CheckNodeExistence(XmlNode nodeToBeChecked)
		{
			// Both rewrites are compared, so a definition that differs from an installed one only
			// in its "1.1" or "2.0" text counts as already present.
			string nodeToBeChecked_StrOne=nodeToBeChecked.InnerXml.Replace("2.0","1.1");
			string nodeToBeChecked_StrTwo=nodeToBeChecked.InnerXml.Replace("1.1","2.0");

			foreach(XmlNode destNode in nodesInDest)
			{
				if (destNode.InnerXml.ToLower()==nodeToBeChecked_StrOne.ToLower() || 
					destNode.InnerXml.ToLower()==nodeToBeChecked_StrTwo.ToLower())
					return true;
			}
			return false;
		}
	}
}
