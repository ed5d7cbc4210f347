/*
 * Drives the AlarmConfig form and checks the Alarm rows it stores. The first test fills every
 * field, has a save refused over a non-numeric off duration, then saves. It checks the stored
 * columns and that the static AlarmUpdated event carried the alarm. The second test uses Modal to
 * answer the cancel question with No and checks that Save still stores the edit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using JalviRen.Tests.JobsNodes;
using JalviRen.Tests.UI;
using Xunit;

namespace JalviRen.Tests.Alarms
{
    /// <summary>
    /// The alarm form (View, Alarms, New...) saving an alarm rule.
    /// </summary>
    public class AlarmConfigTests
    {
        [Fact]
        public void SaveStoresTheRuleAndTellsTheEngineAfterRefusingABadDuration()
        {
            using (new TestDatabase())
            using (AlarmConfig form = new AlarmConfig())
            {
                CALLEMEX.JalviRen.DB.Alarm updated = null;
                // The handler keeps the alarm the event was raised with. AlarmUpdated is static,
                // so the finally block must unsubscribe it or it would outlive this test.
                Action<CALLEMEX.JalviRen.DB.Alarm> told = a => updated = a;
                CALLEMEX.JalviRen.DB.Alarm.AlarmUpdated += told;
                int messages;
                try
                {
                    DialogRunner.Run(form, () =>
                    {
                        DialogRunner.Find<TextBox>(form, "txtName").Text = "Hot";
                        DialogRunner.Find<ComboBox>(form, "cboOnOperator").SelectedIndex = 0;
                        DialogRunner.Find<TextBox>(form, "txtOnValue").Text = "30";
                        DialogRunner.Find<TextBox>(form, "txtOnDuration").Text = "1";
                        DialogRunner.Find<ComboBox>(form, "cboOnDuration").SelectedIndex = 1;
                        DialogRunner.Find<ComboBox>(form, "cboOffOperator").SelectedIndex = 5;
                        DialogRunner.Find<TextBox>(form, "txtOffValue").Text = "28";
                        // "x" is not a number, so the first Save is refused with a message, and
                        // the second Save, after "5", goes through.
                        DialogRunner.Find<TextBox>(form, "txtOffDuration").Text = "x";
                        DialogRunner.Find<ComboBox>(form, "cboOffDuration").SelectedIndex = 5;
                        DialogRunner.Find<Button>(form, "btnSave").PerformClick();
                        DialogRunner.Find<TextBox>(form, "txtOffDuration").Text = "5";
                        DialogRunner.Find<Button>(form, "btnSave").PerformClick();
                    }, out messages);
                }
                finally
                {
                    CALLEMEX.JalviRen.DB.Alarm.AlarmUpdated -= told;
                }

                // The single message is that refusal.
                Assert.Equal(1, messages);
                // Read from this query: the on operator at list index 0 is stored as 5 and the off
                // operator at index 5 as 0. A duration of 1 with unit index 1 becomes 60 seconds,
                // and 5 with unit index 5 becomes -5. WarningLevel 3 was never set by the test.
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Alarm WHERE AlarmName = 'Hot' AND OnOperator = 5 AND OnValue = 30 AND OnSeconds = 60 "
                    + "AND OffOperator = 0 AND OffValue = 28 AND OffSeconds = -5 AND WarningLevel = 3"));
                Assert.Equal("Hot", updated.AlarmName);
            }
        }

        /// <summary>
        /// Cancel after an edit asks first; declining keeps the form open, so its Save still stores
        /// the edit.
        /// </summary>
        [Fact]
        public void CancelDeclinedKeepsTheFormOpen()
        {
            using (new TestDatabase())
            using (AlarmConfig form = new AlarmConfig())
            {
                // Modal steps in order: fill the name, tick raw data and press Cancel; answer No
                // to the question; then press Save. The returned list holds the texts of the
                // messages shown.
                List<string> messages = Modal.Run(() => form.ShowDialog(),
                    Modal.Fill(f =>
                    {
                        Modal.Find<TextBox>(f, "txtName").Text = "Hot";
                        Modal.Find<CheckBox>(f, "chkRawData").Checked = true;
                    }, "Cancel"),
                    Modal.Click("No"),
                    Modal.Click("Save"));

                Assert.Equal(new[] { "You will lose all changes if you cancel. Are you sure you want to cancel?" }, messages);
                // One row with the name proves that the Save after the declined Cancel stored the
                // edit.
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Alarm WHERE AlarmName = 'Hot'"));
            }
        }
    }
}
