/*
 * Restores a backed-up swfconfig.xml into the dat folder of an install path read from the
 * registry, then deletes the backup folder. Both methods log failures to one shared writer, which
 * Main closes in its finally block, so nothing can be logged after Main ends.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace BackUpReplacement{
	
		
	class Replacer{
		/// <summary>
		/// StreamWriter(string) overwrites Backup.log in the working directory on each run.
		/// </summary>
		static StreamWriter sw = new StreamWriter("Backup.log");
		[STAThread]
		static void Main(string[] args){
			try {
				String installPath = QTPInstalledPath();
				String configPath = null;
				String backupFolderPath=null;
				if(installPath!=null){
					configPath = installPath + "\\dat\\swfconfig.xml";
					backupFolderPath = installPath + "\\dat\\ConfigBak";
				}
				else{
					sw.WriteLine("Could not find the QuickTest Professional's installed path. Please check it");
					// Returning here still runs the finally block, so the message is flushed.
					return;
				}
				// Delete the existing config file
				FileInfo configFileInfo = new FileInfo(configPath);				
				// Deleting first lets the copy below succeed, because File.Copy without overwrite
				// throws if the target exists. Without a backup to put in its place the config stays.
				if(File.Exists(backupFolderPath + "\\swfconfig.xml"))
					configFileInfo.Delete();
				DirectoryInfo backupDirectory = new DirectoryInfo(backupFolderPath);
				
				if(backupDirectory.Exists){
					string backupConfigFilePath = backupDirectory.FullName + "\\swfconfig.xml";					
					FileInfo backupFileInfo = new FileInfo(backupConfigFilePath);				
					if(backupFileInfo.Exists)
						File.Copy(backupConfigFilePath, configPath);
					// Deletes the folder recursively, even when it held no backup file.
					backupDirectory.Delete(true);

				}								
			} catch (Exception e) {
				sw.WriteLine("Exception in Main...");
				sw.WriteLine(e.Message);
			} finally {
				sw.Close();
			}
			return;			

		}
		static string QTPInstalledPath(){
			try{			
				RegistryKey localMachine=Registry.LocalMachine;
				// A missing key yields null; a missing value makes ToString throw, and the catch
				// returns null.
				localMachine = localMachine.OpenSubKey(@"Software\Mercury Interactive\QuickTest Professional\CurrentVersion");
				String qtpInstalledPath=null;
				if(localMachine !=null)
					qtpInstalledPath= localMachine.GetValue("QuickTest Professional").ToString();			
				
				return qtpInstalledPath;
			}catch(Exception e){
				sw.WriteLine("Exception in getting QTP Installed path...");
				sw.WriteLine(e.Message);
				return null;
			}
		}	
	}
}
