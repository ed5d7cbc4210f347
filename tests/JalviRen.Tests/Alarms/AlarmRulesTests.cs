/*
 * Exercises the engine's alarm rule against a test database. Each rule is built from an Alarm row
 * whose on side alone varies. Readings are either passed in as the new reading or stored as
 * history for sensor 1. An on-seconds value of -1 judges the new reading alone. A negative value
 * such as -3 asks for a run of that many latest readings, and a positive value asks for a window
 * of that many seconds ending at the new reading.
 */
using System;
using System.Linq;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using JalviRen.Tests.Data;
using Xunit;
using EngineAlarm = CALLEMEX.JalviRen.Engine.Alarm;

namespace JalviRen.Tests.Alarms
{
    /// <summary>
    /// The engine's alarm rule (Engine.Alarm.CheckAlarm): the operators on the new reading, then
    /// the stored readings of the sensor in its time window or its run of readings.
    /// </summary>
    public class AlarmRulesTests
    {
        private static readonly DateTime T0 = new DateTime(2024, 5, 1, 12, 0, 0);

        /// <summary>
        /// The off side is fixed at LessThan with OffSeconds -1, so only the on condition differs
        /// between cases. The raw flag sets UseRawData, which chooses whether Value or Converted is
        /// compared.
        /// </summary>
        private static EngineAlarm Rule(AlarmOperatorEnum op, double value, int seconds, bool raw)
        {
            CALLEMEX.JalviRen.DB.Alarm row = new CALLEMEX.JalviRen.DB.Alarm();
            row.OnOperator = (byte)op;
            row.OnValue = value;
            row.OnSeconds = seconds;
            row.OffOperator = (byte)AlarmOperatorEnum.LessThan;
            row.OffSeconds = -1;
            row.UseRawData = (byte)(raw ? 1 : 0);
            return new EngineAlarm(row);
        }

        /// <summary>
        /// Builds the reading under test for sensor 1, the sensor whose stored history Store
        /// writes.
        /// </summary>
        private static SensorData Reading(int secondsAfter, long value, double converted)
        {
            SensorData reading = new SensorData();
            reading.Sensor = 1;
            reading.Date = T0.AddSeconds(secondsAfter);
            reading.Value = value;
            reading.Converted = converted;
            return reading;
        }

        /// <summary>
        /// Stores the same number as both Value and Converted, so a stored reading meets the
        /// condition whichever field the rule reads.
        /// </summary>
        private static void Store(int secondsAfter, long value)
        {
            TestDatabase.Execute(string.Format("INSERT INTO SensorData (Sensor, Date, Value, Converted) VALUES (1, '{0:yyyy-MM-dd HH:mm:ss.fff}', {1}, {1})",
                T0.AddSeconds(secondsAfter), value));
        }

        [Fact]
        public void EachOperatorComparesTheRawOrTheConvertedValue()
        {
            using (new TestDatabase())
            {
                var cases = new[]
                {
                    new { Op = AlarmOperatorEnum.LessThan, Hits = new[] { 19 } },
                    new { Op = AlarmOperatorEnum.LessThanEqualTo, Hits = new[] { 19, 20 } },
                    new { Op = AlarmOperatorEnum.Equal, Hits = new[] { 20 } },
                    new { Op = AlarmOperatorEnum.NotEqual, Hits = new[] { 19, 21 } },
                    new { Op = AlarmOperatorEnum.GreaterThanEqualTo, Hits = new[] { 20, 21 } },
                    new { Op = AlarmOperatorEnum.GreaterThan, Hits = new[] { 21 } },
                };
                foreach (var c in cases)
                {
                    // A run of one reading: only the new reading counts.
                    EngineAlarm raw = Rule(c.Op, 20, -1, true);
                    EngineAlarm converted = Rule(c.Op, 20, -1, false);
                    foreach (int value in new[] { 19, 20, 21 })
                    {
                        // Each reading fills only the field under test and leaves the other at 0,
                        // so a hit shows which field the rule compared. For example, LessThan 20
                        // hits only 19.
                        Assert.Equal(c.Hits.Contains(value), raw.CheckAlarm(false, Reading(0, value, 0)));
                        Assert.Equal(c.Hits.Contains(value), converted.CheckAlarm(false, Reading(0, 0, value)));
                    }
                }
            }
        }

        [Fact]
        public void ARunOfReadingsNeedsEveryLatestStoredReadingToMeetTheCondition()
        {
            using (new TestDatabase())
            {
                // Worked example: the readings at 0 and 10 plus the new one at 20 give three
                // values of 31, all above 30, so the second call is true. Storing 29 at 15 puts a
                // failing value among the latest, so the third call is false although the reading
                // at 0 still passes.
                EngineAlarm threeInARow = Rule(AlarmOperatorEnum.GreaterThan, 30, -3, true);
                Store(0, 31);
                Assert.False(threeInARow.CheckAlarm(false, Reading(20, 31, 31)));
                Store(10, 31);
                Assert.True(threeInARow.CheckAlarm(false, Reading(20, 31, 31)));
                Store(15, 29);
                Assert.False(threeInARow.CheckAlarm(false, Reading(20, 31, 31)));
            }
        }

        [Fact]
        public void ATimeWindowNeedsNoBreakInItAndHistoryReachingBackToItsStart()
        {
            using (new TestDatabase())
            {
                // The 60-second window for a reading at 70 starts at 10. The reading at 30 alone
                // leaves that start uncovered. Adding one at 0 covers it, so the call is true. The
                // 25 stored at 40 then breaks the run inside the window.
                EngineAlarm forAMinute = Rule(AlarmOperatorEnum.GreaterThan, 30, 60, true);
                Store(30, 31);
                // Nothing stored at or before the window's start.
                Assert.False(forAMinute.CheckAlarm(false, Reading(70, 31, 31)));
                Store(0, 31);
                Assert.True(forAMinute.CheckAlarm(false, Reading(70, 31, 31)));
                Store(40, 25);
                Assert.False(forAMinute.CheckAlarm(false, Reading(70, 31, 31)));
                // The new reading itself is tested first.
                Assert.False(forAMinute.CheckAlarm(false, Reading(130, 30, 30)));
            }
        }
    }
}
