/*
 * Tests the Analytics client against a local HTTP server whose handler receives each request with
 * its body and returns the reply text. Any action a handler does not serve gets LOGIN_OK, so
 * logins succeed. The schema sync posts the local tree and writes the server's global IDs back
 * into the records, raising Changed where they differ. The upload sends gzipped CSV rows. Error
 * replies map to exception types by their id. The job, node and sensor listings skip entries that
 * lack fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Authentication;
using System.Xml;
using CALLEMEX.Analytics;
using CALLEMEX.Analytics.Synchronization;
using Xunit;
using SyncJob = CALLEMEX.Analytics.Synchronization.Job;
using SyncNode = CALLEMEX.Analytics.Synchronization.Node;
using SyncSensor = CALLEMEX.Analytics.Synchronization.Sensor;

namespace JalviRen.Tests.Analytics
{
    public class AnalyticsClientTests
    {
        /// <summary>
        /// Reply given to any action a handler does not serve, logins included, reporting success.
        /// </summary>
        private const string LOGIN_OK = "<result><login>success</login></result>";

        /// <summary>
        /// Minimal IReading carrying the sensor, time and raw value that UploadData writes out.
        /// </summary>
        private class TestReading : IReading
        {
            public int SensorID { get; set; }
            public DateTime Timestamp { get; set; }
            public uint Raw { get; set; }
        }

        [Fact]
        public void SyncSchema_GivesLocalRecordsTheirGlobalIDsAndRaisesChangedOnlyWhereTheServerDiffers()
        {
            // Carries milliseconds that the server's lastModified lacks, so the old job counts as
            // unchanged only if milliseconds are ignored.
            DateTime t = new DateTime(2020, 1, 2, 3, 4, 5, 678);
            Gateway gateway = new Gateway(7, "North", t);
            SyncJob newJob = SyncJob.FromLocalID(3, "Kiln", "Mill Rd", "Ann", "555", t, t);
            SyncJob oldJob = SyncJob.FromGlobal(41, "Old", "Quay", "Bob", "556", t, t);
            SyncNode node = SyncNode.FromLocalID(5, 100, "N1", t, t);
            // A sensor known only by local ID 8 and set to input 0, compensated by sensor 9, which
            // also has only a local ID and is added beside it.
            SyncSensor moisture = SyncSensor.FromLocalID(8, "M", 2, 0, "c", new SyncID(SyncIDType.Local, 9), 12, 0, 0, 0, 0, t, t);
            SyncSensor temperature = SyncSensor.FromLocalID(9, "T", 1, 1, "", null, -1, 0, 0, 0, 0, t, t);
            gateway.AddJob(newJob);
            gateway.AddJob(oldJob);
            newJob.AddNode(node);
            node.AddSensor(moisture);
            node.AddSensor(temperature);

            // Collects each Changed event in the order raised, so the assertion checks both which
            // records changed and that parents change before their children.
            List<string> changes = new List<string>();
            gateway.Changed += g => changes.Add("gateway " + g.Name);
            newJob.Changed += j => changes.Add("job " + j.ID + "=" + j.GID);
            oldJob.Changed += j => changes.Add("job " + j.GID);
            node.Changed += n => changes.Add("node " + n.ID + "=" + n.GID);
            moisture.Changed += s => changes.Add(string.Format("sensor {0}={1} on node {2} input {3} temp {4} {5}",
                s.ID, s.GID, s.Node.GID, s.Input, s.TempSensorID.Type, s.TempSensorID.ID));
            temperature.Changed += s => changes.Add("sensor " + s.ID + "=" + s.GID);

            XmlDocument posted = new XmlDocument();
            // The reply renames the gateway and repeats job 41 without milliseconds. It gives job
            // 3, node 5 and sensors 8 and 9 their global IDs, and moves sensor 8 to wire input 3
            // with a global temperature link to 81.
            const string answer = "<schema version=\"2\"><gateway><gwID>7</gwID><name>North kiln</name>" +
                "<job><jobID>41</jobID><name>Old</name><lastModified>2020-01-02 03:04:05</lastModified><archived>0</archived></job>" +
                "<job><localID>3</localID><jobID>40</jobID>" +
                "<node><localID>5</localID><nodeID>50</nodeID>" +
                "<sensor><localID>8</localID><sensorID>80</sensorID><input>3</input><tempCompSensorID type=\"global\">81</tempCompSensorID></sensor>" +
                "<sensor><localID>9</localID><sensorID>81</sensorID></sensor>" +
                "</node></job></gateway></schema>";
            using (ApiServer server = new ApiServer((req, body) =>
            {
                if (req.QueryString["action"] != "syncSchema")
                    return LOGIN_OK;
                // Keeps the posted schema, so the request can be checked after the client is
                // disposed.
                posted.Load(new MemoryStream(body));
                return answer;
            }))
            using (AnalyticsClient client = new AnalyticsClient(server.Destination, 7, "key", "tests"))
            {
                client.SyncSchema(new Schema(gateway));
            }

            // The request names records by global ID, or by local ID while they have none.
            Assert.Equal("2", posted.SelectSingleNode("/schema/@version").Value);
            Assert.Equal("2020-01-02 03:04:05", posted.SelectSingleNode("/schema/gateway/job[jobID='41']/lastModified").InnerText);
            XmlNode sentSensor = posted.SelectSingleNode("/schema/gateway/job[localID='3']/node[localID='5']/sensor[localID='8']");
            // Local input 0 goes out as 1, and the server's 3 comes back as input 2, so the wire
            // input is always one more than the local one.
            Assert.Equal("1", sentSensor["input"].InnerText);
            // The temperature link still names sensor 9 by local ID because sensor 9 had no global
            // ID when the request was built.
            Assert.Equal("local", ((XmlElement)sentSensor["tempCompSensorID"]).GetAttribute("type"));
            Assert.Equal("9", sentSensor["tempCompSensorID"].InnerText);

            // Parents before children, each once; the unchanged job (milliseconds aside) raises nothing.
            Assert.Equal(new[] { "gateway North kiln", "job 3=40", "node 5=50",
                "sensor 8=80 on node 50 input 2 temp Global 81", "sensor 9=81" }, changes);
        }

        [Fact]
        public void UploadData_PostsGzippedCsvRowsWithUtcTimestampsAndTheAttempt()
        {
            string url = null;
            string encoding = null;
            string csv = null;
            using (ApiServer server = new ApiServer((req, body) =>
            {
                if (req.QueryString["action"] != "uploadData")
                    return LOGIN_OK;
                url = req.Url.Query;
                encoding = req.Headers["Content-Encoding"];
                // The body arrives gzip-compressed, so it is decompressed before the CSV is read.
                using (StreamReader reader = new StreamReader(new GZipStream(new MemoryStream(body), CompressionMode.Decompress)))
                    csv = reader.ReadToEnd();
                return "<result/>";
            }))
            using (AnalyticsClient client = new AnalyticsClient(server.Destination, 7, "key", "tests"))
            {
                // The timestamps are made in UTC and converted to local time. UploadData is told
                // they are Local, so it must convert them back, and the expected CSV holds
                // whatever the machine's time zone.
                List<IReading> readings = new List<IReading>
                {
                    new TestReading { SensorID = 80, Timestamp = new DateTime(2020, 1, 2, 3, 4, 5, 500, DateTimeKind.Utc).ToLocalTime(), Raw = 1234 },
                    new TestReading { SensorID = 81, Timestamp = new DateTime(2020, 1, 2, 3, 4, 6, DateTimeKind.Utc).ToLocalTime(), Raw = 7 }
                };
                // 2 is the attempt number, which the client adds to the query string.
                client.UploadData(readings.GetEnumerator(), DateTimeKind.Local, 2);
            }

            Assert.Contains("attempt=2", url);
            Assert.Equal("gzip", encoding);
            // Half a second prints as .5, and a whole second gets no fraction. Line endings are
            // normalised, so the test does not depend on which newline the client writes.
            Assert.Equal("80,2020-01-02 03:04:05.5,1234\n81,2020-01-02 03:04:06,7\n", csv.Replace("\r\n", "\n"));
        }

        [Fact]
        public void ServerErrorsAndFailedLoginsBecomeTheirExceptions()
        {
            // The error id echoes the gwID passed to Commission, so each call below chooses its
            // own error id. A username of "wrong" gets a failed login.
            using (ApiServer server = new ApiServer((req, body) =>
                req.QueryString["action"] == "commission"
                    ? "<result><error id=\"" + req.QueryString["gwID"] + "\">refused</error></result>"
                    : req.QueryString["user_username"] == "wrong" ? "<result><login>failure</login></result>" : LOGIN_OK))
            {
                // A failed login while the client is being constructed surfaces as
                // AuthenticationException.
                Assert.Throws<AuthenticationException>(() => new AnalyticsClient(server.Destination, "wrong", "pw", "tests"));

                using (AnalyticsClient client = new AnalyticsClient(server.Destination, "user", "pw", "tests"))
                {
                    // Error ids 1, 2 and 3 each map to their own exception type. Assert.Throws
                    // requires the exact type, not a derived one.
                    Assert.Throws<AnalyticsAuthorizationException>(() => client.Commission(1, 5));
                    Assert.Throws<GatewayDecommissionedException>(() => client.Commission(2, 5));
                    Assert.Throws<GatewayCommissionedException>(() => client.Commission(3, 5));
                    // An unmapped id gives the base AnalyticsException, with the error element's
                    // text as its message.
                    AnalyticsException other = Assert.Throws<AnalyticsException>(() => client.Commission(99, 5));
                    Assert.Equal("refused", other.Message);
                }
            }
        }

        [Fact]
        public void Listings_ReadJobsNodesAndSensorsAndSkipIncompleteOnes()
        {
            // One complete sensor. The listing repeats it without the offset element, and that
            // copy must be skipped.
            const string sensor = "<sensor><sensorID>80</sensorID><input>1</input><name>M</name><sensorTypeID>4</sensorTypeID>" +
                "<sensorTypeName>Moisture</sensorTypeName><type>2</type><wsID>12</wsID><comments><![CDATA[]]></comments>" +
                "<offset>-3</offset><custom1>1.5</custom1><custom2>0</custom2><custom3>0</custom3>" +
                "<created>2020-01-02 03:04:05</created><modified>2020-01-03 03:04:05</modified></sensor>";
            using (ApiServer server = new ApiServer((req, body) =>
            {
                switch (req.QueryString["action"])
                {
                    case "listJob":
                        // The second job has only IDs and a name, so only the first job is listed.
                        return "<result><jobs>" +
                            "<job><gwID>7</gwID><jobID>40</jobID><JalviRenJobID>3</JalviRenJobID><name>Kiln</name><address>Mill Rd</address>" +
                            "<contactPerson>Ann</contactPerson><contactPhone>555</contactPhone><created>2020-01-02 03:04:05</created>" +
                            "<lastModified>2020-01-03 03:04:05</lastModified><archived>1</archived></job>" +
                            "<job><gwID>7</gwID><jobID>41</jobID><name>No address</name></job></jobs></result>";
                    case "listNode":
                        // Indented with newlines, so the parser must pass over whitespace text
                        // between elements.
                        return "<result>\n <nodes>\n  <node>\n   <nodeID>50</nodeID>\n   <phyID>4096</phyID>\n   <name>N1</name>\n" +
                            "   <created>2020-01-02 03:04:05</created>\n   <modified>2020-01-03 03:04:05</modified>\n  </node>\n </nodes>\n</result>";
                    case "listSensor":
                        return "<result><sensors>" + sensor + sensor.Replace("<offset>-3</offset>", "") + "</sensors></result>";
                    default:
                        return LOGIN_OK;
                }
            }))
            using (AnalyticsClient client = new AnalyticsClient(server.Destination, "user", "pw", "tests"))
            {
                CALLEMEX.Analytics.Job job = client.ListJobs(1).Single();
                Assert.Equal(3, job.JalviRenJobID);
                Assert.True(job.Archived);

                CALLEMEX.Analytics.Node node = client.ListNodes(job.JobID).Single();
                Assert.Equal(50, node.NodeID);
                Assert.Equal(4096u, node.PhyID);
                Assert.Equal("N1", node.Name);

                CALLEMEX.Analytics.Sensor listed = client.ListSensors(node).Single();
                // Wire input 1 reads back as local input 0, matching the offset of one the sync
                // uses.
                Assert.Equal(0, listed.Input);
                // JalviRenSensorType comes from the type element, 2, not from sensorTypeID, which
                // is 4.
                Assert.Equal(2, listed.JalviRenSensorType);
                Assert.Equal(-3, listed.Offset);
                // No tempCompSensorID element yields null.
                Assert.Null(listed.TempCompSensorID);
            }
        }
    }
}
