/*
 * Writes the active job's sensor readings between two times as CSV lines to the given writer,
 * optionally limited to a set of sensor IDs.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Data.SqlServerCe;

namespace CALLEMEX.JalviRen.Data
{
    public static class CsvExporter
    {
        /// <summary>
        /// Exports rows whose Date is after from and up to and including to, ordered by Date. A
        /// null filter exports every sensor; otherwise the IDs are written as integers into an IN
        /// clause. Input is printed one-based, so a stored 0 prints as 1. The .FFF format drops
        /// trailing zero fractions, so 12:00:00.500 prints as 12:00:00.5.
        /// </summary>
        public static void Export(StreamWriter writer, DateTime from, DateTime to, IEnumerable<int> filteredSensorIDs)
        {
            string sensorIDfilter = string.Empty;
            if (filteredSensorIDs != null)
            {
                List<int> filteredSensorIDsList = new List<int>(filteredSensorIDs);
                List<string> sensorIDStrings = filteredSensorIDsList.ConvertAll<string>(id => id.ToString());
                sensorIDfilter = string.Format("AND SensorData.Sensor IN ({0}) ", string.Join(",", sensorIDStrings.ToArray()));
            }
            writer.WriteLine("Node,Input,UTCDate,LocalDate,Value,Converted");

            SqlCeCommand command = null;
            using (command = Database.NewCommand("SELECT Node.PhyID, Sensor.Input, SensorData.Value, SensorData.[Date], SensorData.Converted FROM SensorData " +
                                    "JOIN Sensor ON Sensor.ID = SensorData.Sensor " +
                                    "JOIN Node ON Node.ID = Sensor.NodeID " +
                                    "WHERE SensorData.[Date] > @from AND SensorData.[Date] <= @to " +
                                    "AND Node.JobID = @jobID " + sensorIDfilter +
                                    "ORDER BY SensorData.[Date]"))
            {
                command.Parameters.AddWithValue("@from", from);
                command.Parameters.AddWithValue("@to", to);
                // The job comes from AppSettings.ActiveJobID, read at the moment the export runs.
                command.Parameters.AddWithValue("@jobID", AppSettings.ActiveJobID);
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int nodeID = reader.GetInt32(0);
                        byte input = reader.GetByte(1);
                        long value = reader.GetInt64(2);
                        // Re-tagged as Utc so that the first date column and ToLocalTime both
                        // treat the stored value as UTC.
                        DateTime utcDate = new DateTime(reader.GetDateTime(3).Ticks, DateTimeKind.Utc);
                        double value2 = reader.GetDouble(4);
                        writer.WriteLine("{0},{1},{2:yyyy-MM-dd HH:mm:ss.FFF},{3:yyyy-MM-dd HH:mm:ss.FFF},{4},{5}", nodeID, input + 1, utcDate, utcDate.ToLocalTime(), value, value2);
                    }
                }
            }
        }
    }
}
