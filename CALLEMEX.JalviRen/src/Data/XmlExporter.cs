/*
 * Writes sensor readings as XML to a stream writer, grouped into nested job, node and sensor
 * elements, and can flag each written reading as exported. The public Export picks readings by
 * date range, then by either the active job or a list of sensor IDs. The private Export sorts
 * those readings and streams the elements, closing and opening groups whenever the job, node or
 * sensor changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.Data
{
	public static class XmlExporter
	{
		public static void Export(StreamWriter writer, DateTime fromDate, DateTime toDate, IEnumerable<int> filteredSensorIDs, bool markAsExported, Action<int> progress)
		{
			List<int> sensorIDs = null;

			// The filter is copied into a list before the query uses it.
			if (filteredSensorIDs != null)
				sensorIDs = new List<int>(filteredSensorIDs);

			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				IQueryable<SensorData> query = null;

				// Without a filter, readings of the active job are taken; with one, readings of
				// any listed sensor in any job. The range excludes fromDate and includes toDate,
				// so a reading exactly at fromDate is skipped.
				if (sensorIDs == null)
				{
					query = ctx.SensorData.Where(sd => sd.Date > fromDate && sd.Date <= toDate && sd.SensorSensor.Node.JobID == AppSettings.ActiveJobID);
				}
				else
				{
					query = ctx.SensorData.Where(sd => sd.Date > fromDate && sd.Date <= toDate && sensorIDs.Contains(sd.Sensor));
				}

				Export(writer, query, markAsExported, progress);

				// SubmitChanges saves the Exported marks, as the rows are read through this
				// context; the lookups use a separate context.
				ctx.SubmitChanges();
			}
		}

		private static int Export(StreamWriter writer, IQueryable<SensorData> queryable, bool markAsExported, Action<int> progress)
		{
			// Sorting by job, node, sensor and date keeps each group together, which the change
			// checks below rely on to open each element only once.
			var query = from sd in queryable
									orderby sd.SensorSensor.Node.JobID, sd.SensorSensor.NodeID, sd.Sensor, sd.Date
									select sd;

			int curJobID = -1;
			int curNodeID = -1;
			int curSensorID = -1;
			int count = 0;

			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				foreach (SensorData sd in query)
				{
					int jobID = sd.SensorSensor.Node.JobID;
					int nodeID = sd.SensorSensor.NodeID;
					int sensorID = sd.Sensor;

					// Nothing is open before the first reading, so no closing tag is written for
					// it.
					bool first = (count == 0);

					// Closing tags go innermost first: sensor, then node, then job. A node change
					// always comes with a sensor change, because each sensor has a single NodeID.
					if (sensorID != curSensorID && !first)
						writer.Write("</sensor>");
					if (nodeID != curNodeID && !first)
						writer.Write("</node>");

					if (jobID != curJobID)
					{
						if (!first)
							writer.Write("</job>");

						Job job = ctx.Job.Single(j => j.ID == jobID);

						writer.Write(
							string.Format(
								"<job id=\"{0}\" name=\"{1}\" address=\"{2}\" contactPerson=\"{3}\" contactPhone=\"{4}\">",
								SecurityElement.Escape(job.ID.ToString()),
								SecurityElement.Escape(job.Name),
								SecurityElement.Escape(job.Address),
								SecurityElement.Escape(job.ContactPerson),
								SecurityElement.Escape(job.ContactPhone)
								)
							);

						curJobID = jobID;
					}

					if (nodeID != curNodeID)
					{
						Node node = ctx.Node.Single(n => n.ID == sd.SensorSensor.NodeID);
						writer.Write(
							string.Format(
								"<node id=\"{0}\" name=\"{1}\">",
								node.PhyID, SecurityElement.Escape(node.Name)
								)
							);

						curNodeID = nodeID;
					}

					if (sensorID != curSensorID)
					{
						Sensor sensor = ctx.Sensor.Single(s => s.ID == sd.Sensor);
						// The input is written as Input + 1, so an Input of 0 appears as 1.
						writer.Write(
							string.Format(
								"<sensor input=\"{0}\" name=\"{1}\" unit=\"{2}\">",
								sensor.Input + 1, SecurityElement.Escape(sensor.Name), SecurityElement.Escape(sensor.SensorTypeSensorType.Unit)
								)
							);
						curSensorID = sensorID;
					}

					// The stored Date is written unchanged as UTC and through ToLocalTime as local
					// time. FFF drops trailing zero fractions, so 12:00:00.500 is written as
					// 12:00:00.5.
					writer.Write(
						string.Format(
							"<reading><date><local>{0:yyyy-MM-dd HH:mm:ss.FFF}</local><UTC>{1:yyyy-MM-dd HH:mm:ss.FFF}</UTC></date><raw>{2}</raw><converted>{3}</converted></reading>",
							sd.Date.ToLocalTime(), sd.Date, sd.Value, sd.Converted
							)
						);

					if (markAsExported)
						sd.Exported = true;

					count++;
					// progress receives the running count after each reading.
					if (progress != null)
						progress(count);
				}

			}

			// The last sensor, node and job are closed only if a reading was written; an empty
			// result writes nothing.
			if (count > 0)
				writer.Write("</sensor></node></job>");

			return count;
		}
	}
}
