/*
 * Drives a TargetControl hosted in a modal form. Once the host is shown, target 1 is loaded and
 * the Relay item of the private Add Actions menu is clicked. That click blocks in the relay
 * settings form while a 100 ms timer fills the form in and closes any message box in front of it.
 * After the relay form saves, the target's trigger rule is changed and the host is closed. The
 * test then checks the saved action settings and the target row.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Actions;
using CALLEMEX.JalviRen.UI.Controls;
using JalviRen.Tests.Data;
using JalviRen.Tests.UI;
using Xunit;

namespace JalviRen.Tests.Alarms
{
    /// <summary>
    /// The target window's control (View, Targets): adding an action through its own form, and the
    /// target's trigger rule.
    /// </summary>
    public class TargetControlTests
    {
        [Fact]
        public void AddingAnActionSavesWhatItsFormHoldsAndTheTriggerRuleIsKept()
        {
            using (new TestDatabase())
            using (Form host = new Form())
            using (Timer timer = new Timer { Interval = 100 })
            {
                // Loads the action types, so the Add Actions menu has a Relay item to click.
                ActionLibrary.LoadActions();
                TestDatabase.Execute("INSERT INTO Target (Name, TriggerOnAll, ClearOnAll) VALUES ('Ops', 0, 0)");
                TargetControl control = new TargetControl();
                host.Controls.Add(control);
                int step = 0, messages = 0;
                // Ticks keep arriving while the relay form runs its own modal loop. Any other
                // modal form on top is taken as a message box, counted and closed.
                timer.Tick += (o, e) =>
                {
                    Form open = Application.OpenForms.Cast<Form>().LastOrDefault();
                    RelayConfigForm relay = open as RelayConfigForm;
                    if (relay == null && open != host && open.Modal)
                    {
                        messages++;
                        open.Close();
                    }
                    else if (relay != null)
                    {
                        // First a port name the form refuses, then a good one.
                        DialogRunner.Find<ComboBox>(relay, "cbPortName").Text = step++ == 0 ? "/dev/ttyS0" : "COM7";
                        DialogRunner.Find<NumericUpDown>(relay, "nudOutput").Value = 2;
                        DialogRunner.Find<RadioButton>(relay, "rbOnB").Checked = true;
                        DialogRunner.Find<RadioButton>(relay, "rbOffA").Checked = true;
                        // The save click is posted through BeginInvoke, so it runs from the relay
                        // form's message loop after this tick handler returns.
                        relay.BeginInvoke(new Action(DialogRunner.Find<Button>(relay, "btnSave").PerformClick));
                    }
                };
                host.Shown += (o, e) =>
                {
                    // Loads target 1, the row inserted above, into the control before its menu is
                    // used.
                    control.TargetID = 1;
                    ContextMenuStrip menu = (ContextMenuStrip)typeof(TargetControl).GetField("ctxtAddActions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
                    timer.Start();
                    // PerformClick returns only once the relay form has closed, so the timer is
                    // stopped right after it.
                    menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Relay").PerformClick();
                    timer.Stop();
                    DialogRunner.Find<RadioButton>(host, "rbOnAll").Checked = true;
                    host.Close();
                };
                host.ShowDialog();

                // One message, from the refused first port name; the values saved come from the
                // second pass with COM7.
                Assert.Equal(1, messages);
                Assert.Equal("<RelayActionSettings><OnInput>B</OnInput><OffInput>A</OffInput><Output>2</Output><PortName>COM7</PortName></RelayActionSettings>",
                    TestDatabase.Scalar("SELECT TargetAction.Settings FROM TargetAction JOIN Action ON TargetAction.ActionID = Action.ID WHERE TargetID = 1 AND Action.Name = 'Relay'"));
                // The rbOnAll change made just before closing reached the Target row, while
                // ClearOnAll stayed 0.
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Target WHERE TriggerOnAll = 1 AND ClearOnAll = 0"));
            }
        }
    }
}
