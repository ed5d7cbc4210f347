/*
 * Configures PopupAction through its form, driven by DialogRunner, then runs HandleEvent on a pool
 * thread as the action runner does. The test finds the pop-up among Application.OpenForms by its
 * title, checks that the expanded message is in it, and checks that HandleEvent returns only after
 * the window is closed.
 */
using System;
using System.Linq;
using BindingFlags = System.Reflection.BindingFlags;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Actions;
using TargetAction = CALLEMEX.JalviRen.DB.TargetAction;
using JalviRen.Tests.UI;
using Xunit;

namespace JalviRen.Tests.Actions
{
    /// <summary>
    /// The pop-up action, configured through PopupConfigForm and run on a pool thread as the
    /// action runner runs it.
    /// </summary>
    public class PopupActionTests
    {
        [Fact]
        public void TheMessageSavedInTheFormPopsUpExpandedUntilDismissed()
        {
            TargetAction row = new TargetAction();
            IAction action = new PopupAction();
            action.Initialize(row);
            int messages;
            using (Form form = action.CreateConfigurationForm())
            {
                DialogRunner.Run(form, () =>
                {
                    // An empty message asks first; the answer that is not Yes keeps the form open.
                    ((PopupConfigForm)form).Message = "";
                    DialogRunner.Find<Button>(form, "btnSave").PerformClick();
                    ((PopupConfigForm)form).Message = "$(AlarmName) $(State) on $(SensorName)";
                    DialogRunner.Find<Button>(form, "btnSave").PerformClick();
                }, out messages);
            }
            // The only message box is the question raised by the empty message; the second Save
            // stores the template and closes the form.
            Assert.Equal(1, messages);

            // A new action initialized from the same row must read back the message the form saved
            // into it.
            IAction popup = new PopupAction();
            popup.Initialize(row);
            ManualResetEvent done = new ManualResetEvent(false);
            ThreadPool.QueueUserWorkItem(o =>
            {
                popup.HandleEvent(new EventInfo(1, 2, 3, 4, "North", 0, "Moisture", DateTime.UtcNow, true, 30, TimeSpan.FromMinutes(1),
                    6, "Hot", 2, ">", 31, false, true));
                done.Set();
            });

            Form box = null;
            // Polls for up to about ten seconds for a window with the pop-up's title.
            for (int i = 0; box == null; i++)
            {
                Assert.True(i < 100, "no pop-up");
                Thread.Sleep(100);
                box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "CALLEMEX JalviRen - Alarm");
            }
            // The done event is still unset while the box is open, which shows that HandleEvent
            // blocks until the box is dismissed.
            Assert.False(done.WaitOne(0));
            // The template "$(AlarmName) $(State) on $(SensorName)" with this event expands to
            // "Hot triggered on Moisture". The text is looked for among the box's private string
            // fields, read by reflection.
            Assert.Contains("Hot triggered on Moisture", box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)));
            // Close runs through Invoke on the thread that owns the box; after that HandleEvent
            // must return within five seconds.
            box.Invoke(new Action(box.Close));
            Assert.True(done.WaitOne(5000));
        }
    }
}
