using System;
using System.ComponentModel;
using System.Windows.Forms;
using CALLEMEX.Common.UI.Forms;
using Xunit;

namespace JalviRen.Tests.Common
{
    public class FormTests
    {
        /// <summary>
        /// As JobControl and the reconversions use it: the form hands its argument to DoWork and
        /// closes once the work is done, after the caller's completed handler has run.
        /// </summary>
        [Fact]
        public void ProgressForm_RunsTheWorkerWithItsArgumentAndClosesWhenDone()
        {
            // Lets what earlier dialogs left in the queue run before this one's loop starts.
            Application.DoEvents();
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                // As the program's callers do: the worker is set up before the form is made.
                object argument = null;
                bool completed = false;
                worker.DoWork += (o, e) => argument = e.Argument;
                worker.RunWorkerCompleted += (o, e) => completed = true;
                using (ProgressForm form = new ProgressForm(worker, "3,7,12"))
                using (Timer guard = new Timer { Interval = 10000 })
                {
                    form.Prompt = "Deleting jobs...";
                    // ends a dialog that would never close
                    guard.Tick += (o, e) => form.DialogResult = DialogResult.Abort;
                    guard.Start();

                    Assert.NotEqual(DialogResult.Abort, form.ShowDialog());
                    Assert.Equal("3,7,12", argument);
                    Assert.True(completed);
                }
            }
        }

        /// <summary>
        /// MainForm's device timer and SensorConfig's polling frequency: a zero span comes back
        /// only where it is allowed, and a span comes back whole in any unit.
        /// </summary>
        [Theory]
        [InlineData(false, 0, 1)]
        [InlineData(true, 0, 0)]
        [InlineData(false, 5400, 5400)]
        public void TimeSpanForm_ReturnsZeroOnlyWhereAllowed(bool allowZero, int seconds, int expected)
        {
            using (TimeSpanForm form = new TimeSpanForm())
            {
                form.AllowZero = allowZero;
                form.Value = TimeSpan.FromSeconds(seconds);
                Assert.Equal(TimeSpan.FromSeconds(expected), form.Value);
            }
        }

        /// <summary>
        /// MainForm's scheduler settings loop: OK returns OK with the text as typed, Cancel
        /// returns Cancel.
        /// </summary>
        [Theory]
        [InlineData("btnOK", DialogResult.OK)]
        [InlineData("btnCancel", DialogResult.Cancel)]
        public void InputForm_ReturnsWhatWasTyped(string button, DialogResult expected)
        {
            using (InputForm form = new InputForm("Please enter the maximum number of nodes to poll on the bus", "4"))
            {
                form.Shown += (o, e) =>
                {
                    form.Controls.Find("txtValue", false)[0].Text = "12";
                    ((Button)form.Controls.Find(button, false)[0]).PerformClick();
                };

                Assert.Equal(expected, form.ShowDialog());
                Assert.Equal("12", form.Value);
            }
        }
    }
}
