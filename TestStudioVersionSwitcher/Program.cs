/*
 * Points test-tool assembly entries in an XML config at the .NET version given as the first
 * argument, rooted at the folder given as the second. Main checks the version against Visual
 * Studio registry keys, reads the tool's install folder from the registry, then rewrites and saves
 * the dat\swfconfig.xml file there. All methods log errors to one shared file; success goes to the
 * console.
 */
using System;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;


namespace TestStudioVersionSwitcher
{
    class VersionSwitcher
    {
        /// <summary>
        /// Shared log writer: Main opens it before any helper runs and closes it in finally.
        /// </summary>
        static StreamWriter sw;
        
        [STAThread]
        static void Main(string[] args)
        {
            try
            {            
                sw = new StreamWriter("TestSwitcher.log");

                // A missing argument throws here and is only logged by the catch below.
                string version = args[0];

                if (CheckVersionInstalled(version))
                {
                    string QTPInstallPath = QTPInstalledPath();
                    if (QTPInstallPath == null)
                    {
                        sw.WriteLine("Could not find the QuickTest Professional's installed path. Please check it");
                        return;
                    }

                    string config = QTPInstallPath + "\\dat\\swfconfig.xml";
                    // The brackets make this a character class, matching the first single '1',
                    // '.', '|', '2' or '0'.
                    Regex rx=new Regex("[1.1|2.0]");
                    
                    XmlDocument doc = new XmlDocument();
                    doc.Load(config);

                    foreach (XmlNode node in doc.GetElementsByTagName("DllName"))

                    {
                        string curPath = node.InnerXml;
                        
                        if (curPath.ToLower().IndexOf("essential teststudio") > -1)
                        {
                            // If "bin" is absent, IndexOf gives -1 and Substring throws, so the
                            // outer catch logs it and nothing is saved.
                            string binPath = curPath.Substring(curPath.ToLower().IndexOf("bin"));
                            string AssemblyPath ="";
                            if (rx.Match(binPath).Success)
                            {
                                AssemblyPath += binPath.Substring(0, rx.Match(binPath).Index);
                                // Replaces three characters at the match with the version, e.g.
                                // "bin\1.1\x.dll" matches '1' at index 4, giving "bin\" + "2.0" +
                                // "\x.dll".
                                AssemblyPath = AssemblyPath + version + binPath.Substring(rx.Match(binPath).Index+3); 
                            }
                            
                            // With no match AssemblyPath stays empty, so the node becomes args[1]
                            // plus a backslash.
                            node.InnerXml = args[1] + "\\" + AssemblyPath;
                        }
                    }

                    // Saved only after every node is rewritten, so an exception leaves the file
                    // unchanged.
                    doc.Save(config);
                    Console.WriteLine("Version of referred Assembly entries in config file has been successfully configured to " + version);
                }
                else
                {
                    if( version == "1.0"  )
                        sw.WriteLine(version + " - This is not valid to be tested with QuickTest Professional.");
                    else
                        sw.WriteLine("The .Net Version specified has not been installed in this system. Please check with the installed version...");
                }
            }
            catch (Exception e)
            {
                sw.WriteLine("Exception in Replacing the text...");
                sw.WriteLine(e.Message);
            }
            finally
            {
                sw.Close();
            }
        }

        /// <summary>
        /// True only if the Visual Studio 7.1 key exists for "1.1" or the 8.0 key for "2.0"; any
        /// other version returns false.
        /// </summary>
        private static bool CheckVersionInstalled(string version)
        {
            RegistryKey HKLKey = null;
            
            try
            {
                switch (version)
                {
                    case "1.1":
                        {
                            HKLKey = Registry.LocalMachine;
                            HKLKey = HKLKey.OpenSubKey("Software\\Microsoft\\VisualStudio\\7.1");
                            break;
                        }

                    case "2.0":
                        {
                            HKLKey = Registry.LocalMachine;
                            HKLKey = HKLKey.OpenSubKey("Software\\Microsoft\\VisualStudio\\8.0");
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }

                if (HKLKey != null)
                    return true;
            }
            catch (Exception e)
            {
                sw.WriteLine("Exception in Version check...");
                sw.WriteLine(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Returns null when the key is missing or reading fails; a missing value throws on
        /// ToString and is logged.
        /// </summary>
        private static string QTPInstalledPath()
        {
            try
            {
                RegistryKey HKLKey = Registry.LocalMachine;
                HKLKey = HKLKey.OpenSubKey("Software\\Mercury Interactive\\QuickTest Professional\\CurrentVersion");
                String installpath=null;
                if (HKLKey != null)
                    installpath = HKLKey.GetValue("QuickTest Professional").ToString();

                return installpath;

            }
            catch (Exception e)
            {
                sw.WriteLine("Exception in getting QTP Installed path...");
                sw.WriteLine(e.Message);
            }

            return null;
        }
    }
}
