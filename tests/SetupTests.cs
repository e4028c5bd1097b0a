/*
 * Runs the setup project's Installer1 through Install and then Commit with a TARGETDIR context.
 * The app-paths registry key under HKEY_LOCAL_MACHINE points at a helper program in the output
 * directory, and the test checks the log that helper writes into the target directory. The
 * constructor saves the key's default value, and Dispose deletes the key tree and writes that
 * value back. Tests in the "registry" collection do not run in parallel with each other.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    // Setup.Installer1 on Commit starts ActiveSync's application manager (here its stand-in) with
    // "<TARGETDIR>install.ini", found through the registry key the installer reads.
    [Collection("registry")]
    public class SetupTests : IDisposable
    {
        const string AppPathKey = @"Software\microsoft\windows\currentversion\app paths\ceappmgr.exe";
        /// <summary>
        /// Ends with a separator, because the installer's ini path is checked as targetDir followed
        /// directly by install.ini.
        /// </summary>
        readonly string targetDir = Path.Combine(Path.GetTempPath(), "setup-test-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        readonly object savedValue;

        public SetupTests()
        {
            Directory.CreateDirectory(targetDir);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(AppPathKey))
            {
                // Only the key's unnamed default value is saved; null means the key did not exist,
                // and then Dispose leaves it deleted.
                savedValue = key == null ? null : key.GetValue(null);
            }
        }

        public void Dispose()
        {
            // false: no exception when the key is already gone.
            Registry.LocalMachine.DeleteSubKeyTree(AppPathKey, false);
            if (savedValue != null)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AppPathKey))
                {
                    key.SetValue(null, savedValue);
                }
            }
            Directory.Delete(targetDir, true);
        }

        static void InstallAndCommit(string targetDir)
        {
            Setup.Installer1 installer = new Setup.Installer1();
            installer.Context = new InstallContext(null, new string[] { "TARGETDIR=" + targetDir });
            // The same state dictionary must reach both Install and Commit.
            IDictionary state = new Hashtable();
            installer.Install(state);
            installer.Commit(state);
        }

        [Fact]
        public void CommitStartsTheApplicationManagerWithTheIniInTargetDir()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "install.ini"), targetDir + "install.ini");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AppPathKey))
            {
                key.SetValue(null, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ceappmgr.exe"));
            }

            InstallAndCommit(targetDir);

            string log = targetDir + "ceappmgr.log";
            // The helper runs as a separate process, so this waits up to 150 × 100 ms = 15 s for
            // its log to appear, then 200 ms more so the file is complete before it is read.
            for (int i = 0; i < 150 && !File.Exists(log); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(200);
            string report = File.ReadAllText(log);
            Assert.Contains("ini " + targetDir + "install.ini", report);
            Assert.Contains("would install Application", report);
        }

        [Fact]
        public void CommitWithoutTheKeyStartsNothing()
        {
            Registry.LocalMachine.DeleteSubKeyTree(AppPathKey, false);

            InstallAndCommit(targetDir);

            // With no key nothing should start; the one-second wait gives a wrongly started
            // process time to write its log.
            Thread.Sleep(1000);
            Assert.False(File.Exists(targetDir + "ceappmgr.log"));
        }
    }
}
