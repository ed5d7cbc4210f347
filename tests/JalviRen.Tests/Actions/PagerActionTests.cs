using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CALLEMEX.JalviRen.IO;
using CALLEMEX.JalviRen.Actions;
using CALLEMEX.JalviRen.DB;
using Xunit;

namespace JalviRen.Tests.Actions
{
    /// <summary>
    /// The pager action as a target runs it (TargetAction.ActionLogic: Initialize with the row as
    /// its settings manager, then HandleEvent), paging through SNPP to the SNPP stand-in
    /// (stubs/SnppServer), which records each page it receives.
    /// </summary>
    public class PagerActionTests
    {
        [Fact]
        public void HandleEvent_PagesEveryNumberWithTheEventsText()
        {
            string record = Path.GetTempFileName();
            try
            {
                using (StandIn server = new StandIn("python3", "-u \"" + Path.Combine(StandIn.Root, "stubs", "SnppServer", "snppserver.py") + "\" 0 \"" + record + "\""))
                {
                    string ready = server.WaitFor(l => l.StartsWith("ready "), 10000);
                    Assert.NotNull(ready);
                    TargetAction row = new TargetAction();
                    // Traced through the recorded transcript: $(AlarmName) gave Hot, $(State) gave
                    // triggered, $(SensorName) gave Moisture, $(Reading) gave 31 and $(NodeName)
                    // gave North.
                    row.Settings = "<PagerSettings><SNPPServer>snpp://" + ready.Substring(6) + "</SNPPServer>"
                        + "<PagerNumber>5551234567</PagerNumber><PagerNumber>5559876543</PagerNumber>"
                        + "<Subject>Alarm $(AlarmName) $(State)</Subject><Message>$(SensorName) reads $(Reading)\nnode $(NodeName)</Message></PagerSettings>";
                    IAction pager = new PagerAction();
                    pager.Initialize(row);

                    pager.HandleEvent(new EventInfo(1, 2, 3, 4, "North", 0, "Moisture", DateTime.UtcNow, true, 30, TimeSpan.FromMinutes(1),
                        6, "Hot", 2, ">", 31, false, true));

                    // The message goes out on one line: its line break is a space.
                    Assert.Equal("To: 5551234567\nTo: 5559876543\nSubject: Alarm Hot triggered\nMessage: Moisture reads 31 node North\n\n",
                        File.ReadAllText(record));
                }
            }
            finally
            {
                // Runs even when an assert fails, so the file that GetTempFileName created is not
                // left behind.
                File.Delete(record);
            }
        }

        [Fact]
        public void Send_ToAHostThatCannotBeReached_SaysSo()
        {
            // Binding port 0 takes a port the system hands out, and stopping the listener frees
            // it, so nothing should accept on that port when Send connects.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Exception ex = Assert.ThrowsAny<Exception>(() => SNPP.Send("127.0.0.1", port, new List<string> { "5551234567" }, "m", null, null));
            Assert.Equal("The host could not be reached.", ex.Message);
        }
    }
}
