/*
 * Runs the three setup programs as separate mono processes inside a throwaway temp folder and
 * checks what they leave behind. The constructor builds the sandbox: a config seeded with
 * Original, plus an install folder holding copies of the three executables and every Setup XML
 * file from the test output folder. ToolKey and DevKey fake registry keys as folders under reg,
 * and Run points each child process there through MONO_REGISTRY_PATH. Each fact creates the keys
 * it needs, runs one or more programs, then inspects the config's DllName entries, the ConfigBak
 * backup and the log files; Dispose deletes the whole sandbox.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace TestStudio.Tests
{
    /// <summary>Runs the installer, the uninstaller and the version switcher as a user does: mono, MONO_IOMAP=all and a registry folder.</summary>
    public class SetupProgramsTests : IDisposable
    {
        /// <summary>
        /// One entry from another vendor and one add-in CheckBoxAdv entry on a 1.1 path; several
        /// facts compare file text to this exact string to prove a file was left untouched or
        /// restored byte for byte.
        /// </summary>
        const string Original = "<Controls><Control Type=\"Other.Grid\"><DllName>C:\\Other\\bin\\2.0\\Other.dll</DllName><TypeName>Other.Server</TypeName></Control>"
            + "<Control Type=\"Syncfusion.Windows.Forms.Tools.CheckBoxAdv\"><DllName>C:\\Program Files\\Syncfusion\\Essential TestStudio\\bin\\1.1\\Syncfusion.TestStudio.Tools.dll</DllName><TypeName>Syncfusion.TestStudio.Tools.CheckBoxAdv</TypeName></Control></Controls>";

        /// <summary>
        /// xUnit builds a new instance for each fact, so every fact gets its own freshly named
        /// folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N"));
        readonly string install, config, registry;

        public SetupProgramsTests()
        {
            // The space in this name matters: facts count entries by the "\Essential
            // TestStudio\bin\..." substring.
            install = Path.Combine(dir, "Essential TestStudio");
            registry = Path.Combine(dir, "reg");
            // ToolKey's value names dir/qtp as the tool's folder, and the facts expect the config
            // and its ConfigBak backup under its dat subfolder.
            config = Path.Combine(dir, "qtp", "dat", "swfconfig.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(config));
            File.WriteAllText(config, Original);
            Directory.CreateDirectory(install);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string exe in new[] { "XmlAppender.exe", "BackUpReplacement.exe", "TestStudioVersionSwitcher.exe" })
                File.Copy(Path.Combine(bin, exe), Path.Combine(install, exe));
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "Setup"), "*.xml", SearchOption.AllDirectories))
            {
                // Keeps each file's path relative to the output folder, e.g. bin "/out/" and file
                // "/out/Setup/x.xml" give "Setup/x.xml"; TrimStart drops a leading slash when bin
                // has no trailing one.
                string target = Path.Combine(install, file.Substring(bin.Length).TrimStart('/'));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Lays out the key as a folder with a values.xml, the form mono's file-based registry
        /// reads, holding one string value that points at dir/qtp.
        /// </summary>
        void ToolKey()
        {
            string key = Path.Combine(registry, "LocalMachine", "software", "mercury interactive", "quicktest professional", "currentversion");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"),
                "<values><value name=\"QuickTest Professional\" type=\"string\">" + Path.Combine(dir, "qtp") + "</value></values>");
        }

        /// <summary>
        /// Only the key's existence is faked, with no values; facts use 7.1, 8.0 and 9.0.
        /// </summary>
        void DevKey(string version)
        {
            Directory.CreateDirectory(Path.Combine(registry, "LocalMachine", "software", "microsoft", "visualstudio", version));
        }

        /// <summary>
        /// The exit code is never checked; a fact only fails here if the process outlives 60
        /// seconds. MONO_IOMAP=all lets the programs' backslash paths resolve on Unix, and the
        /// working directory is where Log later looks for log files.
        /// </summary>
        void Run(string exe, string args)
        {
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, WorkingDirectory = install };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (Process p = Process.Start(psi))
                Assert.True(p.WaitForExit(60000));
        }

        /// <summary>
        /// The backslash before Setup relies on MONO_IOMAP to be mapped.
        /// </summary>
        void Install() { Run("XmlAppender.exe", "\"" + install + "\\Setup\""); }

        string[] DllNames()
        {
            var doc = new XmlDocument();
            doc.Load(config);
            return doc.GetElementsByTagName("DllName").Cast<XmlNode>().Select(n => n.InnerText).ToArray();
        }

        string Log(string name) { return File.ReadAllText(Path.Combine(install, name)); }

        [Fact]
        public void InstallMergesBacksUpAndSwitches()
        {
            ToolKey();
            DevKey("8.0");
            Install();

            string[] names = DllNames();
            // Nine is the other entry, the existing CheckBoxAdv and seven new ones; a second
            // CheckBoxAdv would make ten.
            Assert.Equal(9, names.Length);
            Assert.Equal("C:\\Other\\bin\\2.0\\Other.dll", names[0]);
            // The CheckBoxAdv entry was there already (as 1.1), so it is not added twice.
            Assert.Single(File.ReadAllText(config).Split(new[] { "TestStudio.Tools.CheckBoxAdv<" }, StringSplitOptions.None).Skip(1));
            // Even the pre-existing CheckBoxAdv, shipped on a 1.1 path elsewhere, now points at
            // this install's 2.0 folder, so with the 8.0 key the switch rewrites old entries too.
            Assert.All(names.Skip(1), n => Assert.StartsWith(install + "\\bin\\2.0\\Syncfusion.TestStudio.", n));
            string backup = Path.Combine(dir, "qtp", "dat", "ConfigBak", "swfconfig.xml");
            Assert.Equal(Original, File.ReadAllText(backup));

            // A second run leaves the backup as the first made it, so it still holds the
            // pre-install config rather than the merged one.
            Install();
            Assert.Equal(Original, File.ReadAllText(backup));
        }

        [Fact]
        public void UninstallRestoresTheBackup()
        {
            ToolKey();
            DevKey("8.0");
            // With no backup yet, the config stays.
            Run(Path.Combine(install, "BackUpReplacement.exe"), "");
            Assert.Equal(Original, File.ReadAllText(config));
            Install();
            Run(Path.Combine(install, "BackUpReplacement.exe"), "");

            // Restoring gives back the exact original text and removes the backup folder.
            Assert.Equal(Original, File.ReadAllText(config));
            Assert.False(Directory.Exists(Path.Combine(dir, "qtp", "dat", "ConfigBak")));
        }

        [Fact]
        public void SwitchRewritesOnlyTheAddInEntries()
        {
            ToolKey();
            DevKey("7.1");
            DevKey("8.0");
            Run("TestStudioVersionSwitcher.exe", "2.0 \"" + install + "\"");
            // Other.dll's path also contains bin\2.0 and survives the switch back to 1.1, showing
            // that only the add-in's entries are rewritten.
            Assert.Equal(new[] { "C:\\Other\\bin\\2.0\\Other.dll", install + "\\bin\\2.0\\Syncfusion.TestStudio.Tools.dll" }, DllNames());

            Run("TestStudioVersionSwitcher.exe", "1.1 \"" + install + "\"");
            Assert.Equal(new[] { "C:\\Other\\bin\\2.0\\Other.dll", install + "\\bin\\1.1\\Syncfusion.TestStudio.Tools.dll" }, DllNames());
        }

        [Fact]
        public void NoToolKeyChangesNothing()
        {
            DevKey("8.0");
            Install();
            // Without the tool key, nothing is merged and no backup folder is made.
            Assert.Contains("Could not find the QuickTest Professional's installed path", Log("TestStudio.log"));
            Assert.Equal(Original, File.ReadAllText(config));
            Assert.False(Directory.Exists(Path.Combine(dir, "qtp", "dat", "ConfigBak")));
        }

        [Fact]
        public void SwitchToAVersionNotInstalledLeavesTheFile()
        {
            ToolKey();
            DevKey("7.1");
            Run("TestStudioVersionSwitcher.exe", "2.0 \"" + install + "\"");
            // The switcher rejects 2.0 when only the 7.1 key exists, and rejects 1.0 outright; the
            // config text stays Original through both runs.
            Assert.Contains("The .Net Version specified has not been installed", Log("TestSwitcher.log"));
            Run("TestStudioVersionSwitcher.exe", "1.0 \"" + install + "\"");
            Assert.Contains("1.0 - This is not valid to be tested", Log("TestSwitcher.log"));
            Assert.Equal(Original, File.ReadAllText(config));
        }

        [Fact]
        public void InstallWithANewerDevelopmentEnvironmentMerges20()
        {
            ToolKey();
            DevKey("9.0");
            Install();
            // Seven added for 2.0; the CheckBoxAdv entry was there already.
            Assert.Equal(7, DllNames().Count(n => n.Contains("\\Essential TestStudio\\bin\\2.0\\")));
        }

        [Fact]
        public void InstallWithoutDevelopmentEnvironmentFallsBackTo11()
        {
            ToolKey();
            Install();
            // The 1.1 setup file is merged; with no 7.1 key the switcher leaves its paths as shipped.
            Assert.Contains("Exception in GetVSHigherVersionInstalled", Log("TestStudio.log"));
            Assert.Contains("has not been installed", Log("TestSwitcher.log"));
            // Eight is the seven merged entries plus the original CheckBoxAdv, whose shipped path
            // already contains the same 1.1 substring.
            Assert.Equal(8, DllNames().Count(n => n.Contains("\\Essential TestStudio\\bin\\1.1\\")));
        }
    }
}
