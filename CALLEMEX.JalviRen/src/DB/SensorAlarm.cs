/*
 * Maps the row that assigns one alarm to one sensor, for LINQ to SQL. Its SensorID and AlarmID
 * keys are kept in step with the Sensor and Alarm references, and each reference setter moves this
 * row between the matching sets on the old and new parent. Rows below it, Event and
 * SensorAlarmTarget, are held in sets whose callbacks point their SensorAlarm reference here.
 * Static Added and Deleted events can be raised only from within the assembly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    [Table]
    public class SensorAlarm : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _ID;
        private int _SensorID;
        private int _AlarmID;
        private EntitySet<Event> _Event;
        private EntitySet<SensorAlarmTarget> _SensorAlarmTarget;
        private EntityRef<Alarm> _Alarm;
        private EntityRef<Sensor> _Sensor;

        /// <summary>
        /// Static and shared by every instance; this class never raises them, so they fire only
        /// when InvokeAdded or InvokeDeleted is called elsewhere in the assembly.
        /// </summary>
        public static event Action<SensorAlarm> Added;
        public static event Action<SensorAlarm> Deleted;

        internal static void InvokeAdded(SensorAlarm sa)
        {
            if (Added != null)
                Added(sa);
        }

        internal static void InvokeDeleted(SensorAlarm sa)
        {
            if (Deleted != null)
                Deleted(sa);
        }

        /// <summary>
        /// Wiring both child sets to the callbacks makes adding an Event or target here set its
        /// SensorAlarm reference; the parent references start unloaded.
        /// </summary>
        public SensorAlarm()
        {
            _Event = new EntitySet<Event>(new Action<Event>(attach_Event), new Action<Event>(detach_Event));
            _SensorAlarmTarget = new EntitySet<SensorAlarmTarget>(new Action<SensorAlarmTarget>(attach_SensorAlarmTarget), new Action<SensorAlarmTarget>(detach_SensorAlarmTarget));
            _Alarm = default(EntityRef<Alarm>);
            _Sensor = default(EntityRef<Sensor>);
        }

        /// <summary>
        /// Identity assigned by the database on insert and copied back by AutoSync, so a new row
        /// holds 0 until submit.
        /// </summary>
        [Column(Storage = "_ID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID
        {
            get { return _ID; }
            set
            {
                if (_ID != value)
                {
                    SendPropertyChanging();
                    _ID = value;
                    SendPropertyChanged("ID");
                }
            }
        }

        [Column(Storage = "_SensorID", DbType = "Int NOT NULL")]
        public int SensorID
        {
            get { return _SensorID; }
            set
            {
                if (_SensorID != value)
                {
                    // Once Sensor has been loaded or assigned, a differing raw key throws; the key
                    // then changes only through the Sensor setter.
                    if (_Sensor.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    SendPropertyChanging();
                    _SensorID = value;
                    SendPropertyChanged("SensorID");
                }
            }
        }

        [Column(Storage = "_AlarmID", DbType = "Int NOT NULL")]
        public int AlarmID
        {
            get { return _AlarmID; }
            set
            {
                if (_AlarmID != value)
                {
                    if (_Alarm.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    SendPropertyChanging();
                    _AlarmID = value;
                    SendPropertyChanged("AlarmID");
                }
            }
        }

        /// <summary>
        /// Both sets join this ID to the child's SensorAlarmID; Assign copies items into the
        /// existing set so its callbacks stay in place.
        /// </summary>
        [Association(Name = "SensorAlarm_Event", Storage = "_Event", ThisKey = "ID", OtherKey = "SensorAlarmID")]
        public EntitySet<Event> Event
        {
            get { return _Event; }
            set { _Event.Assign(value); }
        }

        [Association(Name = "SensorAlarm_SensorAlarmTarget", Storage = "_SensorAlarmTarget", ThisKey = "ID", OtherKey = "SensorAlarmID")]
        public EntitySet<SensorAlarmTarget> SensorAlarmTarget
        {
            get { return _SensorAlarmTarget; }
            set { _SensorAlarmTarget.Assign(value); }
        }

        /// <summary>
        /// DeleteOnNull means that setting this to null, directly or by removing the row from its
        /// alarm's set, marks the row for deletion on submit.
        /// </summary>
        [Association(Name = "Alarm_SensorAlarm", Storage = "_Alarm", ThisKey = "AlarmID", OtherKey = "AlarmID", IsForeignKey = true, DeleteOnNull = true)]
        public Alarm Alarm
        {
            get { return _Alarm.Entity; }
            set
            {
                Alarm previousValue = _Alarm.Entity;
                if (previousValue != value || !_Alarm.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // Cleared before Remove so that a call back into this setter with null
                        // finds nothing to change.
                        _Alarm.Entity = null;
                        previousValue.SensorAlarm.Remove(this);
                    }
                    _Alarm.Entity = value;
                    if (value != null)
                    {
                        value.SensorAlarm.Add(this);
                        // Written to the field because the AlarmID setter would throw now that the
                        // reference is assigned. Example: moving the row to the alarm with AlarmID
                        // 7 removes it from the old alarm's set, adds it to alarm 7's set and sets
                        // AlarmID to 7.
                        _AlarmID = value.AlarmID;
                    }
                    else
                    {
                        _AlarmID = default(int);
                    }
                    SendPropertyChanged("Alarm");
                }
            }
        }

        /// <summary>
        /// Same pattern for the sensor: the row moves between sensors' SensorAlarm sets, SensorID
        /// follows the sensor's ID, and null zeroes it and, through DeleteOnNull, marks the row for
        /// deletion.
        /// </summary>
        [Association(Name = "Sensor_SensorAlarm", Storage = "_Sensor", ThisKey = "SensorID", OtherKey = "ID", IsForeignKey = true, DeleteOnNull = true)]
        public Sensor Sensor
        {
            get { return _Sensor.Entity; }
            set
            {
                Sensor previousValue = _Sensor.Entity;
                if (previousValue != value || !_Sensor.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        _Sensor.Entity = null;
                        previousValue.SensorAlarm.Remove(this);
                    }
                    _Sensor.Entity = value;
                    if (value != null)
                    {
                        value.SensorAlarm.Add(this);
                        _SensorID = value.ID;
                    }
                    else
                    {
                        _SensorID = default(int);
                    }
                    SendPropertyChanged("Sensor");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Run by the child sets as an Event or target is added or removed, pointing its
        /// SensorAlarm here or to null after announcing the change.
        /// </summary>
        private void attach_Event(Event entity)
        {
            SendPropertyChanging();
            entity.SensorAlarm = this;
        }

        private void detach_Event(Event entity)
        {
            SendPropertyChanging();
            entity.SensorAlarm = null;
        }

        private void attach_SensorAlarmTarget(SensorAlarmTarget entity)
        {
            SendPropertyChanging();
            entity.SensorAlarm = this;
        }

        private void detach_SensorAlarmTarget(SensorAlarmTarget entity)
        {
            SendPropertyChanging();
            entity.SensorAlarm = null;
        }
    }
}
