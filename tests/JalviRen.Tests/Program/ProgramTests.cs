using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using Microsoft.Win32;
using Xunit;

namespace JalviRen.Tests.Startup
{
    /// <summary>
    /// The start as a user's start runs it: Program.Main, in the program's own data directory
    /// (Program.DataDirectory), where TestDatabase sets any database found aside.
    /// </summary>
    public class ProgramTests
    {
        private static readonly MethodInfo s_main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        private static readonly string s_lockPath = Path.Combine(Program.DataDirectory, "lock");

        /// <summary>
        /// Starts Main on an STA thread of its own, as the program's process runs it.
        /// </summary>
        internal static Thread StartMain()
        {
            // Mono's WinForms hands every BackgroundWorker's result to one control, made on the
            // first thread that used WinForms: in the program's own process, Main's thread. It is
            // read here, so that when no test has used WinForms yet it is made on this thread and
            // not on Main's, which ends with the test and would leave later tests' results unread.
            FieldInfo invokeControl = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
            object first = invokeControl.GetValue(null);
            Thread main = new Thread(() =>
            {
                Control own = new Control();
                own.CreateControl();
                invokeControl.SetValue(null, own);
                try
                {
                    s_main.Invoke(null, new object[] { new string[0] });
                }
                finally
                {
                    invokeControl.SetValue(null, first);
                }
            });
            main.SetApartmentState(ApartmentState.STA);
            main.Start();
            return main;
        }

        /// <summary>
        /// Runs Main on a thread of its own until its main window is shown, runs check, then
        /// closes the window as File, Exit does once the prompt is answered, and waits for Main.
        /// </summary>
        private static void Start(Action check)
        {
            MainForm before = Program.MainForm;
            Thread main = StartMain();

            DateTime end = DateTime.UtcNow.AddSeconds(60);
            MainForm form;
            while ((form = Program.MainForm) == before || !form.IsHandleCreated || !form.Visible)
            {
                Assert.True(main.IsAlive && DateTime.UtcNow < end, "the main window was not shown");
                Thread.Sleep(50);
            }
            check();
            form.Invoke(new Action(() =>
            {
                typeof(MainForm).GetField("promptOnClose", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, false);
                form.Close();
            }));
            Assert.True(main.Join(TimeSpan.FromSeconds(60)), "Main did not return");
        }

        [Fact]
        public void FirstStartCreatesTheDatabaseAndExitStopsTheEngineCompactsAndUnlocks()
        {
            using (TestDatabase database = new TestDatabase(Program.DataDirectory))
            {
                TestDatabase.Reset();
                File.Delete(database.FilePath);

                Start(() =>
                {
                    Assert.True(MonitoringEngine.Enabled);
                    Assert.True(File.Exists(s_lockPath));
                    Assert.Equal(Program.Version.ToString(), TestDatabase.Scalar("SELECT [Value] FROM [Settings] WHERE [Name] = 'DBVersion'"));
                    Assert.Equal("Default", TestDatabase.Scalar("SELECT [Name] FROM [Job] WHERE [ID] = 0"));
                    Assert.Equal(0, AppSettings.ActiveJobID);
                });

                Assert.False(MonitoringEngine.Enabled);
                Assert.False(File.Exists(s_lockPath));
                // Compacting leaves no write-ahead log beside the database.
                Assert.True(File.Exists(database.FilePath));
                Assert.False(File.Exists(database.FilePath + "-wal"));
            }
        }

        [Fact]
        public void LaterStartUpgradesAnOlderDatabase()
        {
            using (new TestDatabase(Program.DataDirectory))
            {
                // As 1.0.0.796 left it: before the sensor types of 1.2.0.824.
                TestDatabase.Execute("DELETE FROM [SensorType] WHERE [ID] >= 34");
                TestDatabase.Execute("UPDATE [Settings] SET [Value] = '1.0.0.796' WHERE [Name] = 'DBVersion'");
                TestDatabase.Reset();

                Start(() =>
                {
                    Assert.Equal(Program.Version.ToString(), TestDatabase.Scalar("SELECT [Value] FROM [Settings] WHERE [Name] = 'DBVersion'"));
                    Assert.Equal("Accelerometer", TestDatabase.Scalar("SELECT [Name] FROM [SensorType] WHERE [ID] = 38"));
                });
            }
        }

        /// <summary>
        /// A second JalviRen.exe, started while this process holds the lock file as a running
        /// instance does, exits at once and leaves the lock as it was.
        /// </summary>
        [Fact]
        public void SecondStartWhileOneRunsExitsAtOnce()
        {
            using (new TestDatabase(Program.DataDirectory))
            {
                StreamWriter lockFile = (StreamWriter)typeof(Program).GetMethod("EnsureSingleInstance", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                Assert.NotNull(lockFile);
                try
                {
                    // The running instance's window handle; zero sends no restore message.
                    lockFile.WriteLine(0);

                    string exe = typeof(Program).Assembly.Location;
                    ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\"");
                    start.UseShellExecute = false;
                    using (Process second = Process.Start(start))
                    {
                        bool exited = second.WaitForExit(30000);
                        if (!exited)
                            second.Kill();
                        Assert.True(exited, "the second start did not exit");
                    }
                    using (FileStream stream = new FileStream(s_lockPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (StreamReader reader = new StreamReader(stream))
                        Assert.Equal("0", reader.ReadLine());
                }
                finally
                {
                    lockFile.Close();
                    File.Delete(s_lockPath);
                }
            }
        }

        [Fact]
        public void StartAtBootTimeWithADatabaseAndNoStartupValueExitsSilently()
        {
            using (new TestDatabase(Program.DataDirectory))
            // Windows has the Run key; Mono's registry gets it here, without JalviRen's value.
            using (RegistryKey run = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run"))
            {
                Assert.Null(run.GetValue(RegistryUtils.startupAppKeyName));
                MainForm before = Program.MainForm;
                Form[] forms = Application.OpenForms.Cast<Form>().ToArray();

                s_main.Invoke(null, new object[] { new string[] { "-atboottime" } });

                Assert.Same(before, Program.MainForm);
                // No window opened (another test's leftover form may close meanwhile).
                Assert.Empty(Application.OpenForms.Cast<Form>().Except(forms));
                Assert.False(MonitoringEngine.Enabled);
                Assert.False(File.Exists(s_lockPath));
            }
        }
    }
}
