/*
 * Drives the program's Analytics client through a whole job against a server run in this process.
 * StartServer finds a free loopback port and starts a server that holds one project and one admin
 * login. Commission uses that login to serialise a gateway and commission it into the project.
 * Each test then connects as that gateway with the key Commission returned. The main test syncs
 * local records, checks the global IDs they receive, uploads readings, lists everything back and
 * re-syncs by global ID expecting no change events. The other tests check the exceptions raised
 * for a wrong key, a decommissioned gateway and a stopped server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using CALLEMEX.Analytics;
using CALLEMEX.Analytics.Synchronization;
using Stubs.AnalyticsServer;
using Xunit;
using SyncJob = CALLEMEX.Analytics.Synchronization.Job;
using SyncNode = CALLEMEX.Analytics.Synchronization.Node;
using SyncSensor = CALLEMEX.Analytics.Synchronization.Sensor;

namespace JalviRen.Tests.Analytics
{
    /// <summary>
    /// The program's Analytics client through a whole job against the Analytics stand-in, started
    /// in this process on a free loopback port.
    /// </summary>
    public class AnalyticsServerJobTests
    {
        /// <summary>
        /// One fixed time serves as every record's created and modified time, so the Modified value
        /// listed back can be compared exactly.
        /// </summary>
        private static readonly DateTime T = new DateTime(2020, 1, 2, 3, 4, 5);

        /// <summary>
        /// Smallest IReading the client can upload; SensorID must carry the sensor's global ID, as
        /// the main test fills it.
        /// </summary>
        private class TestReading : IReading
        {
            public int SensorID { get; set; }
            public DateTime Timestamp { get; set; }
            public uint Raw { get; set; }
        }

        private static Server StartServer(out APIClientInfo destination)
        {
            // Port 0 lets the operating system choose a free port. The probe is stopped before the
            // server starts so the server can bind the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Store store = new Store();
            store.AddProject("Site A");
            // The Store object is kept and read back later through server.Store, so uploaded
            // readings can be checked on the server's side.
            Server server = new Server(port, store, null, new Dictionary<string, string> { { "admin", "secret" } }, null);
            server.Start();
            // The client reaches the server over plain HTTP at the port found above.
            destination = new APIClientInfo { Name = "local", URL = "127.0.0.1:" + port, HTTPS = false };
            return server;
        }

        /// <summary>
        /// Serialises and commissions a new gateway as the commissioning wizard does; returns its ID and key.
        /// </summary>
        private static int Commission(APIClientInfo destination, out string key, out int projectID)
        {
            using (AnalyticsClient user = new AnalyticsClient(destination, "admin", "secret", "tests"))
            {
                // Single fails unless exactly one project has this name, which StartServer
                // guarantees by adding just that one.
                projectID = user.ListProjects().Single(p => p.Name == "Site A").ID;
                int gwID = user.Serialize("North");
                // The gateway must show up in the listing as serialised under its new ID before it
                // is commissioned.
                Assert.Contains(user.ListGateways(-1), g => g.ID == gwID && g.Name == "North" && g.Serialized);
                // Commission returns the key that the gateway client later authenticates with.
                key = user.Commission(gwID, projectID);
                return gwID;
            }
        }

        [Fact]
        public void CommissionedGatewaySyncsTwoJobsUploadsReadingsAndListsThemBack()
        {
            APIClientInfo destination;
            using (Server server = StartServer(out destination))
            {
                string key;
                int projectID;
                int gwID = Commission(destination, out key, out projectID);

                Gateway gateway = new Gateway(gwID, "North", T);
                SyncJob kiln = SyncJob.FromLocalID(1, "Kiln", "Mill Rd", "Ann", "555", T, T);
                SyncJob yard = SyncJob.FromLocalID(2, "Yard", "", "", "", T, T);
                SyncNode node = SyncNode.FromLocalID(5, 4096, "N1", T, T);
                // The moisture sensor names its temperature sensor by local ID 9, which is the
                // local ID given to the temperature sensor on the next line.
                SyncSensor moisture = SyncSensor.FromLocalID(8, "M", 2, 0, "", new SyncID(SyncIDType.Local, 9), 12, -3, 1.5, 0, 0, T, T);
                SyncSensor temperature = SyncSensor.FromLocalID(9, "T", 1, 1, "", null, -1, 0, 0, 0, 0, T, T);
                gateway.AddJob(kiln);
                gateway.AddJob(yard);
                kiln.AddNode(node);
                node.AddSensor(moisture);
                node.AddSensor(temperature);

                using (AnalyticsClient client = new AnalyticsClient(destination, gwID, key, "tests"))
                {
                    // One SyncSchema call sends the whole gateway tree and writes the returned
                    // global IDs back into these same objects.
                    client.SyncSchema(new Schema(gateway));

                    // Every local record has its own global ID; the moisture sensor's temperature
                    // sensor now names the temperature sensor's global ID.
                    int?[] gids = { kiln.GID, yard.GID, node.GID, moisture.GID, temperature.GID };
                    Assert.All(gids, gid => Assert.True(gid.HasValue));
                    // Distinct count equal to length means no two records share a global ID.
                    Assert.Equal(gids.Length, gids.Distinct().Count());
                    // After the sync, the local reference 9 has been rewritten to the temperature
                    // sensor's global ID.
                    Assert.Equal(new SyncID(SyncIDType.Global, temperature.GID.Value), moisture.TempSensorID);
                    Assert.Equal(0, moisture.Input);

                    // Times are made in UTC with 500 ms and converted to local time for upload.
                    // The server must store the same UTC instant, milliseconds included.
                    DateTime first = new DateTime(2020, 1, 2, 3, 4, 5, 500, DateTimeKind.Utc);
                    List<IReading> readings = new List<IReading>
                    {
                        new TestReading { SensorID = moisture.GID.Value, Timestamp = first.ToLocalTime(), Raw = 1234 },
                        new TestReading { SensorID = temperature.GID.Value, Timestamp = first.AddMinutes(1).ToLocalTime(), Raw = 7 }
                    };
                    client.UploadData(readings.GetEnumerator(), DateTimeKind.Local, 1);

                    // Listed back as the program reads them when it fetches missing temperature sensors.
                    List<CALLEMEX.Analytics.Job> jobs = client.ListJobs(projectID);
                    // Jobs come back in local-ID order; the yard's empty address leaves a trailing
                    // space, as in "2 Yard ".
                    Assert.Equal(new[] { "1 Kiln Mill Rd", "2 Yard " }, jobs.Select(j => j.JalviRenJobID + " " + j.Name + " " + j.Address));
                    Assert.All(jobs, j => Assert.Equal(gwID, j.GatewayID));
                    CALLEMEX.Analytics.Node listedNode = client.ListNodes(kiln.GID.Value).Single();
                    Assert.Equal(node.GID, listedNode.NodeID);
                    Assert.Equal(4096u, listedNode.PhyID);
                    // The yard job has no nodes, so its listing is empty rather than failing.
                    Assert.Empty(client.ListNodes(yard.GID.Value));
                    List<CALLEMEX.Analytics.Sensor> sensors = client.ListSensors(listedNode);
                    CALLEMEX.Analytics.Sensor listed = sensors.Single(s => s.SensorID == moisture.GID);
                    Assert.Equal(2, sensors.Count);
                    // The listed moisture sensor points at the temperature sensor by global ID,
                    // the same link asserted on the sync objects above.
                    Assert.Equal(temperature.GID, listed.TempCompSensorID);
                    Assert.Equal(2, listed.JalviRenSensorType);
                    Assert.Equal(12, listed.WoodSpeciesID);
                    Assert.Equal(-3, listed.Offset);
                    Assert.Equal(1.5, listed.Custom1);
                    Assert.Equal(T, listed.Modified);

                    // The store is locked while its readings are read.
                    lock (server.Store)
                    {
                        // Readings are compared in upload order in round-trip "o" format, so a
                        // lost millisecond or changed DateTimeKind would fail here.
                        Assert.Equal(new[] { moisture.GID + " " + first.ToString("o") + " 1234", temperature.GID + " " + first.AddMinutes(1).ToString("o") + " 7" },
                            server.Store.Readings.Select(r => r.SensorID + " " + r.Timestamp.ToString("o") + " " + r.Raw));
                    }

                    // The next sync sends the records by their global IDs; the answer repeats their
                    // values, so nothing changes on the gateway's side.
                    Gateway again = new Gateway(gwID, "North", T);
                    SyncJob kilnAgain = SyncJob.FromGlobal(kiln.GID.Value, "Kiln", "Mill Rd", "Ann", "555", T, T);
                    SyncNode nodeAgain = SyncNode.FromGlobalID(node.GID.Value, 4096, "N1", T, T);
                    SyncSensor moistureAgain = SyncSensor.FromGlobalID(moisture.GID.Value, "M", 2, 0, "",
                        new SyncID(SyncIDType.Global, temperature.GID.Value), 12, -3, 1.5, 0, 0, T, T);
                    again.AddJob(kilnAgain);
                    kilnAgain.AddNode(nodeAgain);
                    nodeAgain.AddSensor(moistureAgain);
                    List<string> changes = new List<string>();
                    // Each handler records any Changed event; an empty list shows the server's
                    // reply matched every value that was sent.
                    again.Changed += g => changes.Add("gateway");
                    kilnAgain.Changed += j => changes.Add("job");
                    nodeAgain.Changed += n => changes.Add("node");
                    moistureAgain.Changed += s => changes.Add("sensor");
                    client.SyncSchema(new Schema(again));
                    Assert.Empty(changes);
                }
            }
        }

        [Fact]
        public void WrongKeyAndDecommissionedGatewayAreRefusedAsTheClientReportsThem()
        {
            APIClientInfo destination;
            using (Server server = StartServer(out destination))
            {
                string key;
                int projectID;
                int gwID = Commission(destination, out key, out projectID);

                // A wrong key is refused in the constructor, so authentication happens on connect
                // and not on the first call.
                Assert.Throws<AuthenticationException>(() => new AnalyticsClient(destination, gwID, key + "x", "tests"));

                using (AnalyticsClient client = new AnalyticsClient(destination, gwID, key, "tests"))
                {
                    // The gateway is decommissioned through a separate admin client while the
                    // gateway's own connection stays open.
                    using (AnalyticsClient user = new AnalyticsClient(destination, "admin", "secret", "tests"))
                        user.Decommission(gwID);
                    // The already authenticated client learns of the decommissioning only on its
                    // next call.
                    Assert.Throws<GatewayDecommissionedException>(() => client.SyncSchema(new Schema(new Gateway(gwID, "North", T))));
                }
            }
        }

        [Fact]
        public void ServerThatIsDownIsReportedAsAWebException()
        {
            APIClientInfo destination;
            // The server is started and disposed at once, so nothing listens on the chosen port.
            StartServer(out destination).Dispose();

            // The constructor's first request fails, and its WebException carries ConnectFailure.
            WebException e = Assert.Throws<WebException>(() => new AnalyticsClient(destination, 1, "key", "tests"));
            Assert.Equal(WebExceptionStatus.ConnectFailure, e.Status);
        }
    }
}
