/*
 * Configures RunProgramAction through its form, checking that a non-program file is refused. It
 * then runs the action from the same row and waits for a small shell script to record the expanded
 * arguments. The script writes into a temporary folder that is always deleted at the end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Actions;
using CALLEMEX.JalviRen.DB;
using JalviRen.Tests.UI;
using Xunit;

namespace JalviRen.Tests.Actions
{
    /// <summary>
    /// The run-program action, configured through its form and run as a target runs it.
    /// </summary>
    public class RunProgramActionTests
    {
        [Fact]
        public void TheProgramChosenInTheFormRunsWithTheEventsArguments()
        {
            // A new GUID-named folder keeps runs apart, and the finally block removes it along
            // with everything the script wrote.
            string folder = Path.Combine(Path.GetTempPath(), "jalviren-run-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // A program that writes its arguments to a file beside it.
                string program = Path.Combine(folder, "record.bat");
                // The .bat name aside, this is a shell script with a shebang that chmod makes
                // executable. Its relative args.txt lands in the folder only if the action starts
                // it with that folder as its working directory, and the wait below relies on that.
                File.WriteAllText(program, "#!/bin/sh\necho \"$@\" > args.txt\n");
                Process.Start("chmod", "+x " + program).WaitForExit();
                // An existing, empty file that is not executable is what the form must refuse.
                File.WriteAllText(Path.Combine(folder, "notes.txt"), "");

                TargetAction row = new TargetAction();
                IAction action = new RunProgramAction();
                action.Initialize(row);
                int messages;
                using (Form form = action.CreateConfigurationForm())
                {
                    RunProgramConfigForm config = (RunProgramConfigForm)form;
                    DialogRunner.Run(form, () =>
                    {
                        // A file that is no program is refused.
                        config.ExecutablePath = Path.Combine(folder, "notes.txt");
                        DialogRunner.Find<Button>(form, "btnOk").PerformClick();
                        config.ExecutablePath = program;
                        config.ArgumentFormat = "$(SensorName) $(State) $(Reading)";
                        DialogRunner.Find<Button>(form, "btnOk").PerformClick();
                    }, out messages);
                }
                // The single message box is the refusal of notes.txt; the second OK stores the
                // settings and closes the form.
                Assert.Equal(1, messages);

                // A new action initialized from the row must pick up the path and argument format
                // the form saved.
                IAction run = new RunProgramAction();
                run.Initialize(row);
                run.HandleEvent(new EventInfo(1, 2, 3, 4, "North", 0, "Moisture", DateTime.UtcNow, true, 30, TimeSpan.FromMinutes(1),
                    6, "Hot", 2, ">", 31, false, true));

                string written = Path.Combine(folder, "args.txt");
                // The program runs on its own. The shell creates args.txt before echo fills it, so
                // an empty file still means "not done yet". The loop polls for about ten seconds.
                for (int i = 0; !File.Exists(written) || File.ReadAllText(written).Length == 0; i++)
                {
                    Assert.True(i < 100, "the program did not run");
                    Thread.Sleep(100);
                }
                // "$(SensorName) $(State) $(Reading)" expands to "Moisture triggered 31", and echo
                // adds the trailing newline.
                Assert.Equal("Moisture triggered 31\n", File.ReadAllText(written));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
