/*
 * Runs InstallerCustomAction the way installutil would, calling System.Configuration.Install
 * members by reflection. Each test gets a temporary target folder and uses the program's data
 * directory. The constructor prepares a machine with no database and an existing Run key; Dispose
 * clears the startup value, disposes the test database and deletes the target folder. Installer
 * builds an instance with the setup parameters in a fresh InstallContext. Call runs
 * OnBeforeInstall before Install and passes one state dictionary, which later Commit or Rollback
 * calls read back.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.Install;
using JalviRen.Tests.Data;
using Microsoft.Win32;
using Xunit;

namespace JalviRen.Tests.Install
{
    /// <summary>
    /// The installer's custom action as installutil runs it, in the program's own data directory
    /// (where TestDatabase sets any database found aside), with a target folder of its own that
    /// holds the assemblies the Autoupdate.xml entries are read from.
    /// </summary>
    public class InstallerCustomActionTests : IDisposable
    {
        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE; RunValue reads the startup entry from here.
        /// </summary>
        private const string RUN_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// A new folder for each test, since xUnit creates a new instance of the class for every
        /// test.
        /// </summary>
        private readonly string m_target = Path.Combine(Path.GetTempPath(), "jalviren-install-" + Guid.NewGuid().ToString("N"));
        private readonly TestDatabase m_database = new TestDatabase(Program.DataDirectory);

        public InstallerCustomActionTests()
        {
            Directory.CreateDirectory(Path.Combine(m_target, "Plugins"));
            // CALLEMEX.Common.dll goes to the folder's root and the WiKey plug-in under Plugins.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CALLEMEX.Common.dll"), Path.Combine(m_target, "CALLEMEX.Common.dll"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CALLEMEX.IO.WiKey.dll"), Path.Combine(m_target, "Plugins", "CALLEMEX.IO.WiKey.dll"));
            // An empty temporary file that Commit must remove, as the Commit test checks.
            File.WriteAllText(Path.Combine(m_target, "download.tmp"), "");
            // A machine without JalviRen's database; the Run key exists, as on Windows.
            TestDatabase.Reset();
            // File.Delete does nothing for a missing file, so this works whether or not a database
            // was left behind.
            foreach (string suffix in new[] { "", "-wal", "-shm" })
                File.Delete(m_database.FilePath + suffix);
            // CreateSubKey also opens an existing key. The handle is disposed at once, because
            // only the key's existence matters.
            Registry.LocalMachine.CreateSubKey(RUN_KEY).Dispose();
        }

        public void Dispose()
        {
            RegistryUtils.setAppStartupKey(false);
            m_database.Dispose();
            Directory.Delete(m_target, true);
        }

        /// <summary>
        /// The installer with the parameters the setup hands it, in an InstallContext. The tests
        /// reach System.Configuration.Install's members by reflection, as installutil does.
        /// </summary>
        private object Installer()
        {
            object installer = new InstallerCustomAction();
            PropertyInfo context = installer.GetType().GetProperty("Context");
            // A new instance of the property's own type, made with its parameterless constructor,
            // is set first, so that Parameters can be filled in.
            context.SetValue(installer, Activator.CreateInstance(context.PropertyType));
            StringDictionary parameters = (StringDictionary)context.PropertyType.GetProperty("Parameters").GetValue(context.GetValue(installer));
            parameters["TARGETDIR"] = m_target;
            // With WIKEY set and no gateway asked for, the staged config lists only the WiKey
            // plug-in. AUTOUPDATE 1 and LAUNCHONSTART 0 become the settings CheckForUpdatesOnStart
            // True and LaunchOnStart False.
            parameters["WIKEY"] = "1";
            parameters["AUTOUPDATE"] = "1";
            parameters["LAUNCHONSTART"] = "0";
            return installer;
        }

        /// <summary>
        /// Calls one of the installer's methods with the saved state, as installutil does: Install
        /// after OnBeforeInstall.
        /// </summary>
        private static void Call(object installer, string method, IDictionary state)
        {
            // OnBeforeInstall is skipped when the state already holds "upgrade".
            if (method == "Install" && !state.Contains("upgrade"))
                Call(installer, "OnBeforeInstall", state);
            Invoke(installer, method, state);
        }

        private static void Invoke(object installer, string method, IDictionary state)
        {
            try
            {
                // NonPublic is included because hooks such as OnBeforeInstall may be protected.
                installer.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(installer, new object[] { state });
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the method's own exception with its stack, so tests see it instead of
                // the reflection wrapper.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static string Setting(string name)
        {
            TestDatabase.Reset();
            return (string)TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = '" + name + "'");
        }

        private static string RunValue()
        {
            using (RegistryKey run = Registry.LocalMachine.OpenSubKey(RUN_KEY))
                return (string)run.GetValue(RegistryUtils.startupAppKeyName);
        }

        [Fact]
        public void Install_CreatesTheDatabase_StagesAutoupdateXml_StoresTheChoices()
        {
            Hashtable state = new Hashtable();
            Call(Installer(), "Install", state);

            // Install writes dbExisted into the state; it is false here because the constructor
            // deleted the database.
            Assert.False((bool)state["dbExisted"]);
            Assert.True(File.Exists(m_database.FilePath));
            string staged = File.ReadAllText(Path.Combine(m_target, "Autoupdate.staging.xml"));
            Assert.Contains("<Name>CALLEMEX.IO.WiKey</Name>", staged);
            Assert.DoesNotContain("<Name>CALLEMEX.IO.Gateway</Name>", staged);
            // Install only stages the config; Autoupdate.xml itself appears at Commit.
            Assert.False(File.Exists(Path.Combine(m_target, "Autoupdate.xml")));
            Assert.Equal("True", Setting("CheckForUpdatesOnStart"));
            Assert.Equal("False", Setting("LaunchOnStart"));
        }

        [Fact]
        public void Commit_PutsAutoupdateXmlInPlace_RemovesTmpFiles_AddsTheRunValue()
        {
            Hashtable state = new Hashtable();
            object installer = Installer();
            Call(installer, "Install", state);

            Call(installer, "Commit", state);

            Assert.True(File.Exists(Path.Combine(m_target, "Autoupdate.xml")));
            // Only the committed config and the copied root assembly remain: download.tmp and the
            // staging file are gone. Plugins is a folder and is not listed.
            Assert.Equal(new[] { "Autoupdate.xml", "CALLEMEX.Common.dll" }, Directory.GetFiles(m_target).Select(Path.GetFileName).OrderBy(n => n));
            // The expected value is the quoted program path followed by " - atboottime".
            Assert.Equal(String.Format("\"{0}\" - atboottime", typeof(Program).Assembly.Location), RunValue());
        }

        [Fact]
        public void Rollback_OfAFreshInstall_RemovesTheNewDatabaseAndTheStagedConfig()
        {
            Hashtable state = new Hashtable();
            object installer = Installer();
            Call(installer, "Install", state);

            Call(installer, "Rollback", state);

            TestDatabase.Reset();
            Assert.False(File.Exists(m_database.FilePath));
            // Rollback leaves only the copied assembly, so the staging file is gone as well.
            Assert.Equal(new[] { "CALLEMEX.Common.dll" }, Directory.GetFiles(m_target).Select(Path.GetFileName));
        }

        /// <summary>
        /// As Mono's installutil /u runs it (OnBeforeUninstall, then Install), with no context; the
        /// user keeps the database.
        /// </summary>
        [Fact]
        public void Uninstall_RemovesConfigLockAndRunValue_KeepsTheDatabaseOnNo()
        {
            // The config to remove is placed beside the program assembly, because this installer
            // gets no context and so no TARGETDIR.
            string target = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            string config = Path.Combine(target, "Autoupdate.xml");
            // A prior install creates the database that the uninstall must keep.
            Call(Installer(), "Install", new Hashtable());
            TestDatabase.Reset();
            File.WriteAllText(config, "<AutoUpdate/>");
            File.WriteAllText(Program.LockFilePath, "1");
            RegistryUtils.setAppStartupKey(true);

            object installer = new InstallerCustomAction();
            Hashtable state = new Hashtable();
            string question = null;
            // A Windows Forms timer ticks only while a message loop runs, which the modal question
            // provides. Each tick looks for the modal form, records its title and clicks No; the
            // ampersand is stripped because it marks a mnemonic in button text.
            using (Timer answer = new Timer { Interval = 100 })
            {
                answer.Tick += delegate
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (box == null) return;
                    question = box.Text;
                    box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "No").PerformClick();
                };
                answer.Start();
                Invoke(installer, "OnBeforeUninstall", state);
                Invoke(installer, "Install", state);
            }

            Assert.Equal("JalviRen Uninstall - Remove DB", question);
            Assert.False(File.Exists(config));
            Assert.False(File.Exists(Program.LockFilePath));
            Assert.True(File.Exists(m_database.FilePath));
            Assert.Null(RunValue());
        }
    }
}
