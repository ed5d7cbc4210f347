/*
 * Decides whether a sensor alarm should switch state for a new reading by combining an in-memory
 * test of that reading with a prepared SQL Server Compact query over earlier SensorData rows.
 * Update turns a DB.Alarm record into settings for each side, on and off. Each side is either a
 * time window or a count of consecutive readings, and gets its own prepared command and predicate.
 * CheckAlarm tests the off side when the alarm is on and the on side otherwise, so the caller
 * passes the current state and learns whether to flip it. One lock object guards all settings and
 * commands, so Update can rebuild them while other threads check.
 */
using System;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using System.Data.SqlServerCe;

namespace CALLEMEX.JalviRen.Engine {
    class Alarm : IDisposable {

        /// <summary>
        /// Fixed at construction. Update refuses records with any other ID, and Equals compares on
        /// it.
        /// </summary>
        private int alarmId;
        private SqlCeCommand chkOnCmd;
        private SqlCeCommand chkOffCmd;
        /// <summary>
        /// Only one of interval or frequency matters per side, chosen by the matching IsFrequency
        /// flag, which Update sets from the sign of the stored seconds.
        /// </summary>
        private TimeSpan onInterval;
        private TimeSpan offInterval;
        private bool raw;
        private bool onIsFrequency;
        private bool offIsFrequency;
        private int onFrequency;
        private int offFrequency;
        private Predicate<SensorData> onPredicate;
        private Predicate<SensorData> offPredicate;
        /// <summary>
        /// Held by CheckAlarm and Update, so a check never runs against half-rebuilt commands and
        /// predicates.
        /// </summary>
        private object mutex;

        public Alarm(DB.Alarm alarm) {
            this.mutex = new object();
            this.alarmId = alarm.AlarmID;
            Update(alarm);
        }

        public bool CheckAlarm(bool on, SensorData reading) {
            bool ret;
            lock (this.mutex) {
                // The current reading must pass the side's condition first; a failing reading
                // answers false without touching the database.
                bool isTrue = (on ? this.offPredicate : this.onPredicate)(reading);
                if (!isTrue) {
                    ret = false;
                } else if ((on && this.offIsFrequency || !on && this.onIsFrequency) && 1 == (on ? this.offFrequency : this.onFrequency)) {
                    ret = true;
                } else {
                    var cmd = on ? this.chkOffCmd : this.chkOnCmd;
                    cmd.Parameters["@sensorID"].Value = reading.Sensor;

                    // Time-window side: the condition must have held over the whole span ending at
                    // the reading. For example, a 60 s interval and reading time T give @start = T
                    // − 60 s and @end = T.
                    if (!(on && this.offIsFrequency || !on && this.onIsFrequency)) {
                        TimeSpan interval = on ? this.offInterval : this.onInterval;
                        DateTime start = reading.Date.Subtract(interval);
                        cmd.Parameters["@start"].Value = start;
                        cmd.Parameters["@end"].Value = reading.Date;
                        using (var rdr = cmd.ExecuteReader()) {
                            if (!rdr.Read())
                                throw new InvalidOperationException("Alarm checking did not return a row as expected");
                            var c = rdr.GetInt32(0);
                            var r = rdr.GetInt32(1);
                            // c counts readings that break the condition, both inside (start, end]
                            // and the last reading at or before start, which was in force when the
                            // window opened. r counts readings at or before start. The side fires
                            // only when nothing breaks the condition and some history reaches back
                            // to the window's start, so a sensor without older rows gives false.
                            ret = c == 0 && r > 0;
                        }
                    } else {
                        // Frequency side: the query counts how many of the latest frequency − 1
                        // stored readings meet the condition, and one is added for the current
                        // reading tested above. For example, OnSeconds −3 gives frequency 3 and
                        // TOP(2), and two matches give 1 + 2 = 3, so the result is true.
                        ret = 1 + (int)cmd.ExecuteScalar() == (on ? this.offFrequency : this.onFrequency);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Reloads settings from a record with the same ID, or throws ArgumentException. Negative
        /// seconds mean a count of readings and others a time window: OnSeconds −5 gives
        /// onFrequency 5, and OnSeconds 300 gives a five-minute onInterval. A nonzero UseRawData
        /// makes both the SQL and the predicates compare Value instead of Converted.
        /// </summary>
        public void Update(DB.Alarm alarm) {
            lock (this.mutex) {
                if (alarm.AlarmID != this.alarmId)
                    throw new ArgumentException("different alarm than used in constructor");
                this.raw = alarm.UseRawData != 0;
                this.onIsFrequency = alarm.OnSeconds < 0;
                this.offIsFrequency = alarm.OffSeconds < 0;
                if (this.onIsFrequency)
                    this.onFrequency = -alarm.OnSeconds;
                else
                    this.onInterval = TimeSpan.FromSeconds(alarm.OnSeconds);
                if (this.offIsFrequency)
                    this.offFrequency = -alarm.OffSeconds;
                else
                    this.offInterval = TimeSpan.FromSeconds(alarm.OffSeconds);
                // The previous prepared commands are disposed before new ones replace them, so a
                // rebuild leaves none open.
                this.ClearCommands();
                this.chkOnCmd = this.onIsFrequency ? getFreqAlarmCmd(alarm.OnOp, alarm.OnValue, this.raw, -alarm.OnSeconds)
                                                   : getCheckAlarmCmd(alarm.OnOp, alarm.OnValue, this.raw);
                this.chkOffCmd = this.offIsFrequency ? getFreqAlarmCmd(alarm.OffOp, alarm.OffValue, this.raw, -alarm.OffSeconds)
                                                     : getCheckAlarmCmd(alarm.OffOp, alarm.OffValue, this.raw);
                this.onPredicate = this.GetPredicate(this.raw, alarm.OnOp, alarm.OnValue);
                this.offPredicate = this.GetPredicate(this.raw, alarm.OffOp, alarm.OffValue);
            }
        }

        /// <summary>
        /// Builds the in-memory twin of getSQLCondition, comparing Value when useRaw is set and
        /// Converted otherwise against the captured threshold. An operator outside the six handled
        /// throws NotImplementedException.
        /// </summary>
        private Predicate<SensorData> GetPredicate(bool useRaw, AlarmOperatorEnum op, double value) {
            if (useRaw) {
                switch (op) {
                    case AlarmOperatorEnum.Equal:
                        return (sd) => { return sd.Value == value; };
                    case AlarmOperatorEnum.GreaterThan:
                        return (sd) => { return sd.Value > value; };
                    case AlarmOperatorEnum.GreaterThanEqualTo:
                        return (sd) => { return sd.Value >= value; };
                    case AlarmOperatorEnum.LessThan:
                        return (sd) => { return sd.Value < value; };
                    case AlarmOperatorEnum.LessThanEqualTo:
                        return (sd) => { return sd.Value <= value; };
                    case AlarmOperatorEnum.NotEqual:
                        return (sd) => { return sd.Value != value; };
                    default:
                        throw new NotImplementedException();
                }
            } else {
                switch (op) {
                    case AlarmOperatorEnum.Equal:
                        return (sd) => { return sd.Converted == value; };
                    case AlarmOperatorEnum.GreaterThan:
                        return (sd) => { return sd.Converted > value; };
                    case AlarmOperatorEnum.GreaterThanEqualTo:
                        return (sd) => { return sd.Converted >= value; };
                    case AlarmOperatorEnum.LessThan:
                        return (sd) => { return sd.Converted < value; };
                    case AlarmOperatorEnum.LessThanEqualTo:
                        return (sd) => { return sd.Converted <= value; };
                    case AlarmOperatorEnum.NotEqual:
                        return (sd) => { return sd.Converted != value; };
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        private void ClearCommands() {
            if (this.chkOnCmd != null) {
                this.chkOnCmd.Dispose();
                this.chkOnCmd = null;
            }
            if (this.chkOffCmd != null) {
                this.chkOffCmd.Dispose();
                this.chkOffCmd = null;
            }
        }

        /// <summary>
        /// Returns the logical negation of each operator, which the time-window query uses to look
        /// for readings that break the condition. For example, GreaterThan becomes LessThanEqualTo.
        /// </summary>
        private static AlarmOperatorEnum opposite(AlarmOperatorEnum operation) {
            switch (operation) {
                case AlarmOperatorEnum.Equal:
                    return AlarmOperatorEnum.NotEqual;
                case AlarmOperatorEnum.GreaterThan:
                    return AlarmOperatorEnum.LessThanEqualTo;
                case AlarmOperatorEnum.GreaterThanEqualTo:
                    return AlarmOperatorEnum.LessThan;
                case AlarmOperatorEnum.LessThan:
                    return AlarmOperatorEnum.GreaterThanEqualTo;
                case AlarmOperatorEnum.LessThanEqualTo:
                    return AlarmOperatorEnum.GreaterThan;
                case AlarmOperatorEnum.NotEqual:
                    return AlarmOperatorEnum.Equal;
                default:
                    throw new NotImplementedException("Uncoded case");
            }
        }

        /// <summary>
        /// Prepares the frequency query. Among the sensor's frequency − 1 most recent rows by Date,
        /// it counts those meeting the condition itself, not its opposite. Only that row count is
        /// spliced into the SQL text; the threshold is a parameter set here, and the sensor is set
        /// on each check.
        /// </summary>
        private static SqlCeCommand getFreqAlarmCmd(AlarmOperatorEnum operation, double alarmValue, bool raw, int frequency) {
            var chkCond = getSQLCondition(operation, raw);
            var cmd = Database.NewCommand("SELECT COUNT(1) " +
                "FROM (SELECT TOP(" + (frequency - 1).ToString() + ") * FROM SensorData WHERE Sensor = @sensorID ORDER BY [Date] DESC) AS T " +
                "WHERE " + chkCond);
            cmd.Parameters.Add("@sensorID", System.Data.SqlDbType.Int);
            cmd.Parameters.Add("@alarmValue", System.Data.SqlDbType.Float).Value = alarmValue;
            cmd.Prepare();
            return cmd;
        }

        private static SqlCeCommand getCheckAlarmCmd(AlarmOperatorEnum operation, double alarmValue, bool raw) {
            var chkCond = getSQLCondition(opposite(operation), raw);
            var cmd = Database.NewCommand("SELECT G.P, P.A " +
                "FROM " +
                "(SELECT SUM(C) AS P " +
                "FROM " +
                "(SELECT COUNT(1) AS C FROM SensorData " +
                "WHERE Sensor = @sensorID AND [Date] > @start AND [Date] <= @end AND " + chkCond +
                " UNION ALL SELECT COUNT(1) AS C FROM SensorData WHERE Sensor = @sensorID AND [Date] IN " +
                "(SELECT MAX([Date]) FROM SensorData WHERE Sensor = @sensorID AND [Date] <= @start) AND " + chkCond +
                " ) AS T) AS G,(SELECT COUNT(*) AS A FROM SensorData WHERE Sensor = @sensorID AND [Date] <= @start) AS P");
            cmd.Parameters.Add("@sensorID", System.Data.SqlDbType.Int);
            cmd.Parameters.Add("@start", System.Data.SqlDbType.DateTime);
            cmd.Parameters.Add("@end", System.Data.SqlDbType.DateTime);
            cmd.Parameters.Add("@alarmValue", System.Data.SqlDbType.Float).Value = alarmValue;
            cmd.Prepare();
            return cmd;
        }

        private static string getSQLCondition(AlarmOperatorEnum operation, bool raw) {
            var opStr = getOpStr(operation);
            var dataCol = raw ? "Value" : "Converted";
            return string.Format("{0} {1} @alarmValue", dataCol, opStr);
        }

        private static string getOpStr(AlarmOperatorEnum operation) {
            switch (operation) {
                case AlarmOperatorEnum.Equal:
                    return "=";
                case AlarmOperatorEnum.GreaterThan:
                    return ">";
                case AlarmOperatorEnum.GreaterThanEqualTo:
                    return ">=";
                case AlarmOperatorEnum.LessThan:
                    return "<";
                case AlarmOperatorEnum.LessThanEqualTo:
                    return "<=";
                case AlarmOperatorEnum.NotEqual:
                    return "<>";
                default:
                    throw new NotImplementedException(string.Format("Unimplemented operation {0}", operation));
            }
        }

        /// <summary>
        /// Treats another Alarm, a DB.Alarm or a plain int as equal when the alarm ID matches;
        /// anything else falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is Alarm)
                return this.alarmId == ((Alarm)obj).alarmId;
            else if (obj is DB.Alarm)
                return this.alarmId == ((DB.Alarm)obj).AlarmID;
            else if (obj is int)
                return this.alarmId == (int)obj;
            else
                return base.Equals(obj);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Releases both prepared commands; a later Update would prepare fresh ones.
        /// </summary>
        public void Dispose() {
            this.ClearCommands();
        }
    }
}
