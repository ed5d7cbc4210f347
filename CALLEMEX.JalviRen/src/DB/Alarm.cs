/*
 * Maps one alarm row for LINQ to SQL: its on and off thresholds, timings, warning level and
 * operator codes, plus links to its sensor assignments and to two operator rows. Each property
 * setter raises PropertyChanging before it writes and PropertyChanged after, and does neither when
 * the value is unchanged, so a DataContext tracking the object learns of every edit. The
 * OnOperator and OffOperator bytes are foreign keys kept in step with the OnOperatorAlarmOperator
 * and AlarmOperator references. The SensorAlarm set points each member's back-reference here.
 * Static events let other code announce that an alarm was updated or deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    [Table]
    public class Alarm : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance with an empty property name serves every PropertyChanging call, so
        /// listeners learn that the alarm is about to change but not which property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _AlarmID;
        private string _AlarmName;
        private double _OnValue;
        private double _OffValue;
        private int _WarningLevel;
        private byte _UseRawData;
        private int _OnSeconds;
        private int _OffSeconds;
        private byte _OnOperator;
        private byte _OffOperator;
        private int? _AnalyticsID;
        private DateTime _Created;
        private DateTime _Modified;
        private EntitySet<SensorAlarm> _SensorAlarm;
        /// <summary>
        /// _AlarmOperator is tied to the OffOperator key and _OnOperatorAlarmOperator to the
        /// OnOperator key; while either is still unloaded, its raw key may be written directly.
        /// </summary>
        private EntityRef<AlarmOperator> _AlarmOperator;
        private EntityRef<AlarmOperator> _OnOperatorAlarmOperator;

        /// <summary>
        /// Static, so a handler added here hears about every alarm until it is removed; this class
        /// never raises these events itself, so they fire only when an Invoke method is called.
        /// </summary>
        public static event Action<Alarm> AlarmUpdated;
        public static event Action<Alarm> AlarmDeleted;

        public static void InvokeAlarmUpdated(Alarm alarm)
        {
            if(AlarmUpdated != null)
                AlarmUpdated(alarm);
        }

        public static void InvokeAlarmDeleted(Alarm alarm)
        {
            if(AlarmDeleted != null)
                AlarmDeleted(alarm);
        }

        /// <summary>
        /// Typed view of the OnOperator byte: reading casts the stored code to the enum, and
        /// writing goes through the OnOperator setter, so it throws once the on-operator reference
        /// has been loaded or assigned.
        /// </summary>
        public CALLEMEX.JalviRen.Data.AlarmOperatorEnum OnOp
        {
            get { return (CALLEMEX.JalviRen.Data.AlarmOperatorEnum)OnOperator; }
            set { OnOperator = (byte)value; }
        }

        /// <summary>
        /// Same view for OffOperator, which is guarded by the AlarmOperator reference instead.
        /// </summary>
        public CALLEMEX.JalviRen.Data.AlarmOperatorEnum OffOp
        {
            get { return (CALLEMEX.JalviRen.Data.AlarmOperatorEnum)OffOperator; }
            set { OffOperator = (byte)value; }
        }

        /// <summary>
        /// Passing the attach and detach callbacks to the set means adding or removing a
        /// SensorAlarm here updates that row's Alarm reference.
        /// </summary>
        public Alarm()
        {
            _SensorAlarm = new EntitySet<SensorAlarm>(new Action<SensorAlarm>(attach_SensorAlarm), new Action<SensorAlarm>(detach_SensorAlarm));
            _AlarmOperator = default(EntityRef<AlarmOperator>);
            _OnOperatorAlarmOperator = default(EntityRef<AlarmOperator>);
        }

        /// <summary>
        /// The database assigns this identity on insert and AutoSync copies it back, so a newly
        /// constructed alarm holds 0 until its insert is submitted.
        /// </summary>
        [Column(Storage = "_AlarmID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int AlarmID
        {
            get { return _AlarmID; }
            set
            {
                if (_AlarmID != value)
                {
                    SendPropertyChanging();
                    _AlarmID = value;
                    SendPropertyChanged("AlarmID");
                }
            }
        }

        /// <summary>
        /// The non-null and 100-character limits live only in the mapping; the setter itself checks
        /// neither.
        /// </summary>
        [Column(Storage = "_AlarmName", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string AlarmName
        {
            get { return _AlarmName; }
            set
            {
                if (_AlarmName != value)
                {
                    SendPropertyChanging();
                    _AlarmName = value;
                    SendPropertyChanged("AlarmName");
                }
            }
        }

        /// <summary>
        /// Uses double inequality, so assigning NaN when the field already holds NaN still counts
        /// as a change and raises both events, because NaN != NaN.
        /// </summary>
        [Column(Storage = "_OnValue", DbType = "Float NOT NULL")]
        public double OnValue
        {
            get { return _OnValue; }
            set
            {
                if (_OnValue != value)
                {
                    SendPropertyChanging();
                    _OnValue = value;
                    SendPropertyChanged("OnValue");
                }
            }
        }

        [Column(Storage = "_OffValue", DbType = "Float NOT NULL")]
        public double OffValue
        {
            get { return _OffValue; }
            set
            {
                if (_OffValue != value)
                {
                    SendPropertyChanging();
                    _OffValue = value;
                    SendPropertyChanged("OffValue");
                }
            }
        }

        [Column(Storage = "_WarningLevel", DbType = "Int NOT NULL")]
        public int WarningLevel
        {
            get { return _WarningLevel; }
            set
            {
                if (_WarningLevel != value)
                {
                    SendPropertyChanging();
                    _WarningLevel = value;
                    SendPropertyChanged("WarningLevel");
                }
            }
        }

        [Column(Storage = "_UseRawData", DbType = "TinyInt NOT NULL")]
        public byte UseRawData
        {
            get { return _UseRawData; }
            set
            {
                if (_UseRawData != value)
                {
                    SendPropertyChanging();
                    _UseRawData = value;
                    SendPropertyChanged("UseRawData");
                }
            }
        }

        [Column(Storage = "_OnSeconds", DbType = "Int NOT NULL")]
        public int OnSeconds
        {
            get { return _OnSeconds; }
            set
            {
                if (_OnSeconds != value)
                {
                    SendPropertyChanging();
                    _OnSeconds = value;
                    SendPropertyChanged("OnSeconds");
                }
            }
        }

        [Column(Storage = "_OffSeconds", DbType = "Int NOT NULL")]
        public int OffSeconds
        {
            get { return _OffSeconds; }
            set
            {
                if (_OffSeconds != value)
                {
                    SendPropertyChanging();
                    _OffSeconds = value;
                    SendPropertyChanged("OffSeconds");
                }
            }
        }

        /// <summary>
        /// A differing raw code is refused with ForeignKeyReferenceAlreadyHasValueException once
        /// OnOperatorAlarmOperator has been loaded or assigned, since the key must then follow that
        /// reference; writing the current code again never throws.
        /// </summary>
        [Column(Storage = "_OnOperator", DbType = "TinyInt NOT NULL")]
        public byte OnOperator
        {
            get { return _OnOperator; }
            set
            {
                if (_OnOperator != value)
                {
                    if (_OnOperatorAlarmOperator.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    SendPropertyChanging();
                    _OnOperator = value;
                    SendPropertyChanged("OnOperator");
                }
            }
        }

        /// <summary>
        /// Same rule, guarded by the AlarmOperator reference, which the mapping ties to
        /// OffOperator.
        /// </summary>
        [Column(Storage = "_OffOperator", DbType = "TinyInt NOT NULL")]
        public byte OffOperator
        {
            get { return _OffOperator; }
            set
            {
                if (_OffOperator != value)
                {
                    if (_AlarmOperator.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    SendPropertyChanging();
                    _OffOperator = value;
                    SendPropertyChanged("OffOperator");
                }
            }
        }

        /// <summary>
        /// Nullable comparison: going from null to 0 counts as a change.
        /// </summary>
        [Column(Storage = "_AnalyticsID", DbType = "Int")]
        public int? AnalyticsID
        {
            get { return _AnalyticsID; }
            set
            {
                if (_AnalyticsID != value)
                {
                    SendPropertyChanging();
                    _AnalyticsID = value;
                    SendPropertyChanged("AnalyticsID");
                }
            }
        }

        [Column(Storage = "_Created", DbType = "DateTime NOT NULL")]
        public DateTime Created
        {
            get { return _Created; }
            set
            {
                if (_Created != value)
                {
                    SendPropertyChanging();
                    _Created = value;
                    SendPropertyChanged("Created");
                }
            }
        }

        [Column(Storage = "_Modified", DbType = "DateTime NOT NULL")]
        public DateTime Modified
        {
            get { return _Modified; }
            set
            {
                if (_Modified != value)
                {
                    SendPropertyChanging();
                    _Modified = value;
                    SendPropertyChanged("Modified");
                }
            }
        }

        /// <summary>
        /// One-to-many link from AlarmID to SensorAlarm.AlarmID; Assign copies the given items into
        /// the existing set so the constructor's callbacks stay wired.
        /// </summary>
        [Association(Name = "Alarm_SensorAlarm", Storage = "_SensorAlarm", ThisKey = "AlarmID", OtherKey = "AlarmID")]
        public EntitySet<SensorAlarm> SensorAlarm
        {
            get { return _SensorAlarm; }
            set { _SensorAlarm.Assign(value); }
        }

        /// <summary>
        /// This reference follows OffOperator. The setter also runs when the value is unchanged but
        /// was never loaded or assigned, so a first assignment of null still marks it assigned and
        /// zeroes the key.
        /// </summary>
        [Association(Name = "AlarmOperator_Alarm", Storage = "_AlarmOperator", ThisKey = "OffOperator", OtherKey = "ID", IsForeignKey = true)]
        public AlarmOperator AlarmOperator
        {
            get { return _AlarmOperator.Entity; }
            set
            {
                AlarmOperator previousValue = _AlarmOperator.Entity;
                if (previousValue != value || !_AlarmOperator.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // Cleared before the old operator's set is told to remove this alarm, so
                        // any call back into this setter with null finds nothing left to change
                        // and returns.
                        _AlarmOperator.Entity = null;
                        previousValue.Alarm.Remove(this);
                    }
                    // Stored before Add for the same reason: a call back with the same operator
                    // sees no change.
                    _AlarmOperator.Entity = value;
                    if (value != null)
                    {
                        value.Alarm.Add(this);
                        // Written to the field, not through OffOperator, whose guard would throw
                        // now that the reference is assigned. Example: assigning an operator whose
                        // ID is 2 leaves OffOperator at 2 and OffOp at the enum value 2.
                        _OffOperator = value.ID;
                    }
                    else
                    {
                        _OffOperator = default(byte);
                    }
                    SendPropertyChanged("AlarmOperator");
                }
            }
        }

        /// <summary>
        /// Mirror of AlarmOperator for the on-operator code, registering this alarm in the
        /// operator's Alarm_OnOperator set.
        /// </summary>
        [Association(Name = "AlarmOperator_Alarm1", Storage = "_OnOperatorAlarmOperator", ThisKey = "OnOperator", OtherKey = "ID", IsForeignKey = true)]
        public AlarmOperator OnOperatorAlarmOperator
        {
            get { return _OnOperatorAlarmOperator.Entity; }
            set
            {
                AlarmOperator previousValue = _OnOperatorAlarmOperator.Entity;
                if (previousValue != value || !_OnOperatorAlarmOperator.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        _OnOperatorAlarmOperator.Entity = null;
                        previousValue.Alarm_OnOperator.Remove(this);
                    }
                    _OnOperatorAlarmOperator.Entity = value;
                    if (value != null)
                    {
                        value.Alarm_OnOperator.Add(this);
                        _OnOperator = value.ID;
                    }
                    else
                    {
                        _OnOperator = default(byte);
                    }
                    SendPropertyChanged("OnOperatorAlarmOperator");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Must run before a field changes, because a tracking DataContext uses it to keep the
        /// original values.
        /// </summary>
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
        /// Runs when a SensorAlarm is added to this alarm's set; setting its Alarm makes that row
        /// copy this AlarmID into its key.
        /// </summary>
        private void attach_SensorAlarm(SensorAlarm entity)
        {
            SendPropertyChanging();
            entity.Alarm = this;
        }

        /// <summary>
        /// Nulling the row's Alarm zeroes its AlarmID, and because that association has
        /// DeleteOnNull, the row is deleted on submit.
        /// </summary>
        private void detach_SensorAlarm(SensorAlarm entity)
        {
            SendPropertyChanging();
            entity.Alarm = null;
        }
    }
}
