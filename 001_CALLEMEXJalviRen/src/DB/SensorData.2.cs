using System.Data.SqlServerCe;
using System.Linq;

namespace CALLEMEX.JalviRen.DB
{
	/// <summary>
	/// Reconverting a sensor's stored readings through the engine's converter.
	/// </summary>
	public partial class SensorData
	{
		#region METHODS

        public static void Reconvert(int sensorID)
        {
            Reconvert(sensorID, null);
        }

        /// <summary>
        /// Loads every reading of the sensor into a new context and converts each one. All changes
        /// are written in a single SubmitChanges. When tx is given, the work joins that transaction
        /// and rolls back with it. A sensor with no readings submits nothing.
        /// </summary>
        public static void Reconvert(int sensorID, SqlCeTransaction tx)
        {
            using (JalvirenDataContext ctx = new JalvirenDataContext(CALLEMEX.JalviRen.Data.Database.Connection))
            {
                if (tx != null) ctx.Transaction = tx;
                foreach (SensorData reading in ctx.SensorData.Where(sd => sd.Sensor == sensorID))
                {
                    CALLEMEX.JalviRen.Engine.Converter.Convert(reading);
                }
                ctx.SubmitChanges();
            }
        }

		#endregion
	}
}
