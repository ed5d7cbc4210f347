/*
 * Tests the relay code against relayboard.py, which StandIn starts on a port file and which prints
 * "ready" followed by one line for each command it receives. One test checks that Relay.Initialize
 * restores stored outputs, one presses a button in RelayForm, and one sends RelayAction to a port
 * that does not exist. Each test draws a random COM number so that its port file differs from
 * those of other runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Actions;
using TargetAction = CALLEMEX.JalviRen.DB.TargetAction;
using CALLEMEX.JalviRen.IO;
using CALLEMEX.JalviRen.UI.Controls;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using JalviRen.Tests.UI;
using Xunit;

namespace JalviRen.Tests.Actions
{
    /// <summary>
    /// The serial relay board (IO/Relay.cs) driven by the relay window, the engine's start and the
    /// relay action, with the board stand-in (stubs/RelayBoard) at the far end of a socat
    /// pseudo-terminal pair. A port named COM&lt;n&gt; is that file in the working directory.
    /// </summary>
    public class RelayTests
    {
        /// <summary>
        /// Next(9000, 9999) excludes the upper bound, so the ports run from COM9000 to COM9998.
        /// </summary>
        private static readonly Random s_random = new Random();

        /// <summary>
        /// The script gets the full path of the port file plus an optional link name. Start waits
        /// up to ten seconds for its "ready " line.
        /// </summary>
        private static StandIn Board(string port, string link)
        {
            StandIn board = new StandIn("python3", "-u \"" + Path.Combine(StandIn.Root, "stubs", "RelayBoard", "relayboard.py") + "\" " + Path.GetFullPath(port) + " " + link);
            Assert.NotNull(board.WaitFor(l => l.StartsWith("ready "), 10000));
            return board;
        }

        [Fact]
        public void InitializeSetsTheStoredOutputsOfEachAnsweringBoard()
        {
            string port = "COM" + s_random.Next(9000, 9999);
            using (new TestDatabase())
            using (StandIn board = Board(port, ""))
            {
                // A second board that is not there is passed over.
                TestDatabase.Execute("INSERT INTO Relay (PortName) VALUES ('COM1')");
                TestDatabase.Execute("INSERT INTO Relay (PortName) VALUES ('" + port + "')");
                // Checked against the board's report below: output 2 stored as 1 reads B, output 4
                // stored as 0 reads A, and output 3 stored as 3 reads A, the same as output 1,
                // which has no row.
                foreach (string output in new[] { "2, 1", "4, 0", "3, 3" })
                    TestDatabase.Execute("INSERT INTO RelayOutput VALUES (2, " + output + ")");

                Relay.Initialize();

                // The line starting "4: " is the last one expected, so waiting for it means the
                // board has seen every command.
                Assert.NotNull(board.WaitFor(l => l.StartsWith("4: "), 5000));
                // Skip(1) drops the ready line. After it the board must see exactly one probe, one
                // write of all outputs and one "4: " line, and the absent COM1 board adds nothing.
                Assert.Equal(new[] { "probe answered", "W: outputs 1=A 2=B 3=A 4=A", "4: outputs 1=A 2=B 3=A 4=A" }, board.Lines.Skip(1));
            }
        }

        [Fact]
        public void RelayWindowListsTheBoardAndSwitchesAllItsOutputs()
        {
            string port = "COM" + s_random.Next(9000, 9999);
            // The board is also published under this random link name, and the window lists it
            // under that name, which is the item the test selects.
            string link = "/dev/ttyUSB" + s_random.Next(900, 999);
            using (StandIn board = Board(port, link))
            using (RelayForm form = new RelayForm())
            {
                int messages;
                DialogRunner.Run(form, () =>
                {
                    ListBox relays = DialogRunner.Find<ListBox>(form, "lbRelays");
                    relays.SelectedItem = link;
                    // Each button's Tag carries its output and input. Output 5 with input B is the
                    // button that, as the expected lines show, switches all four outputs to B.
                    DialogRunner.Find<RelayControl>(form, "relayControl").Controls.Find("tableRelays", false)[0].Controls.OfType<Button>()
                        .Single(b => ((RelayInputClickedArgs)b.Tag).Output == 5 && ((RelayInputClickedArgs)b.Tag).Input == Relay.Input.B).PerformClick();
                }, out messages);

                Assert.NotNull(board.WaitFor(l => l.StartsWith("R: "), 5000));
                // Four commands each turn one more output to B. The wait above targets the last of
                // them, the "R: " line.
                Assert.Equal(new[] { "Q: outputs 1=B 2=A 3=A 4=A", "W: outputs 1=B 2=B 3=A 4=A", "E: outputs 1=B 2=B 3=B 4=A", "R: outputs 1=B 2=B 3=B 4=B" },
                    board.Lines.Where(l => l.Contains("outputs")));
            }
        }

        [Fact]
        public void ActionOnAMissingPortFails()
        {
            TargetAction row = new TargetAction();
            // No board is started for this random COM name, so the port file does not exist.
            row.Settings = "<RelayActionSettings><OnInput>B</OnInput><OffInput>A</OffInput><Output>1</Output><PortName>COM" + s_random.Next(9000, 9999) + "</PortName></RelayActionSettings>";
            IAction relay = new RelayAction();
            relay.Initialize(row);

            // ThrowsAny accepts IOException or any exception type derived from it.
            Assert.ThrowsAny<IOException>(() => relay.HandleEvent(new EventInfo(1, 2, 3, 4, "North", 0, "Moisture", DateTime.UtcNow, true, 30,
                TimeSpan.FromMinutes(1), 6, "Hot", 2, ">", 31, false, true)));
        }
    }
}
