using System;
using System.Linq;
using CALLEMEX.IO.LegacyMessages;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Engine;
using JalviRen.Tests.Data;
using JalviRen.Tests.Engine;
using Xunit;

namespace JalviRen.Tests.JobsNodes
{
    /// <summary>
    /// Raw readings to engineering units by the sensor's type, offset, wood species and
    /// linked temperature, for one reading and for a sensor's history.
    /// </summary>
    public class ConversionTests
    {
        private static double Convert(byte type, long value, long offset, double custom1 = 0, double custom2 = 0, double custom3 = 0)
        {
            Sensor sensor = new Sensor { SensorType = type, Offset = offset, Custom1 = custom1, Custom2 = custom2, Custom3 = custom3, WoodTypeID = -1 };
            sensor.SensorTypeSensorType = new SensorType { ID = type, AllowTempComp = false };
            SensorData reading = new SensorData { Value = value, SensorSensor = sensor };
            Assert.True(Converter.Convert(reading));
            return reading.Converted;
        }

        /// <summary>
        /// The code's worked examples: gypsum 4900 is 50 %, 4-20 mA humidity 400000 is 0 and
        /// temperature 2000000 is 60; the offset is added to the raw value first, also before a
        /// custom quadratic; an unspecified type keeps the raw value.
        /// </summary>
        [Theory]
        [InlineData(37, 4900, 0, 50.0)]
        [InlineData(37, 4800, 100, 50.0)]
        [InlineData(8, 400000, 0, 0.0)]
        [InlineData(9, 2000000, 0, 60.0)]
        [InlineData(9, 1900000, 100000, 60.0)]
        [InlineData(11, 330, 0, 3.3)]
        [InlineData(0, 1234, 6, 1240.0)]
        public void RawValuesConvertByTypeAfterTheOffset(byte type, long value, long offset, double expected)
        {
            Assert.Equal(expected, Convert(type, value, offset), 6);
        }

        [Fact]
        public void CustomTypeAppliesItsQuadraticToTheOffsetValue()
        {
            Assert.Equal(1 * 9 + 2 * 3 + 5, Convert(4, 2, 1, 1, 2, 5), 6);
        }

        /// <summary>
        /// Wood moisture is compensated by the linked temperature sensor's latest reading at or
        /// before the reading, 21 °C without one, and a borate species corrects the result.
        /// Reconvert works the sensor's stored history out again.
        /// </summary>
        [Fact]
        public void WoodMoistureFollowsTheLinkedTemperatureAndSpecies()
        {
            using (new TestDatabase())
            {
                MainWindow.AddNode(12, 0, 1);
                int temperature = MainWindow.SensorID(12, 0), wood = MainWindow.SensorID(12, 1);
                TestDatabase.Execute("UPDATE Sensor SET SensorType = 3 WHERE ID = " + temperature);
                TestDatabase.Execute("UPDATE Sensor SET SensorType = 2, WoodTypeID = -1 WHERE ID = " + wood);
                MainWindow.AddReadings(wood, 20000, 20000);
                SensorData.Reconvert(wood);
                double[] at21 = Readings(wood);
                Assert.Equal(at21[0], at21[1]);

                TestDatabase.Execute("UPDATE Sensor SET TempSensorID = " + temperature + " WHERE ID = " + wood);
                MainWindow.AddReadings(temperature, 40);
                TestDatabase.Execute("UPDATE SensorData SET [Date] = (SELECT MIN([Date]) FROM SensorData WHERE Sensor = " + wood + ") WHERE Sensor = " + temperature);
                SensorData.Reconvert(temperature);
                SensorData.Reconvert(wood);
                double[] at40 = Readings(wood);
                Assert.True(at40[0] < at21[0] && at40[1] == at40[0], string.Join(", ", at40));

                TestDatabase.Execute("UPDATE Sensor SET WoodTypeID = 27 WHERE ID = " + wood);
                SensorData.Reconvert(wood);
                Assert.Equal(0.844 * at40[0] + 0.4539, Readings(wood)[0], 6);
            }
        }

        private static double[] Readings(int sensorID)
        {
            using (JalvirenDataContext db = CALLEMEX.JalviRen.Data.Database.CreateDataContext())
                return db.SensorData.Where(sd => sd.Sensor == sensorID).OrderBy(sd => sd.Date).Select(sd => sd.Converted).ToArray();
        }
    }

    /// <summary>
    /// A node and its inputs registered on their first reading through the running engine
    ///, named and typed by the node type, a moisture input linked to its node's
    /// temperature input when that came first.
    /// </summary>
    [Collection("Engine data path")]
    public class RegistrationTests
    {
        private readonly EngineFixture m_engine;

        public RegistrationTests(EngineFixture engine)
        {
            m_engine = engine;
        }

        private void Send(uint phyID, byte input, uint value)
        {
            m_engine.Plugin.Streams[1].Push(new TestReadingMsg(phyID, input, value, DateTime.UtcNow) { NodeTypeID = (byte)CALLEMEXLegacyDeviceType.CALLEMEX2 });
            MonitoringEngineTests.WaitFor(() => TestDatabase.Count("SELECT COUNT(*) FROM Sensor s JOIN Node n ON s.NodeID = n.ID WHERE n.PhyID = " + phyID + " AND s.Input = " + input) == 1, "the sensor to be registered");
        }

        private static object Column(string column, uint phyID, byte input)
        {
            return TestDatabase.Scalar("SELECT s." + column + " FROM Sensor s JOIN Node n ON s.NodeID = n.ID WHERE n.PhyID = " + phyID + " AND s.Input = " + input);
        }

        [Fact]
        public void UnknownInputsAreRegisteredByNodeType()
        {
            Send(78, 0, 2150);
            Send(78, 1, 30000);
            Send(79, 1, 30000);

            Assert.Equal("New CALLEMEX-A2", TestDatabase.Scalar("SELECT Name FROM Node WHERE PhyID = 78"));
            Assert.Equal("External PMM Temperature", Column("Name", 78, 0));
            Assert.Equal(3, System.Convert.ToInt32(Column("SensorType", 78, 0)));
            Assert.Equal("External PMM", Column("Name", 78, 1));
            Assert.Equal(2, System.Convert.ToInt32(Column("SensorType", 78, 1)));
            Assert.Equal(Column("ID", 78, 0), Column("TempSensorID", 78, 1));
            Assert.Equal(DBNull.Value, Column("TempSensorID", 79, 1));
        }
    }
}
