/*
 * Maps sensor groups and their membership rows for LINQ to SQL. A SensorGroup belongs to one job
 * and owns a set of SensorGroupRel rows; each SensorGroupRel links one sensor to one group, with
 * the pair of ids as its key. Each foreign key is kept in step with its reference, and each
 * reference setter moves the row between the parents' sets on both sides. Static events, raised
 * only through internal Invoke methods, report group deletions and membership changes as plain ids
 * rather than entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    [Table]
    public class SensorGroup : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _GroupID;
        private string _GroupName;
        private int _JobID;
        private int? _AnalyticsID;
        private DateTime _Created;
        private DateTime _Modified;
        private EntitySet<SensorGroupRel> _SensorGroupRel;
        private EntityRef<Job> _Job;

        /// <summary>
        /// Occurs after a SensorGroup has been really deleted
        /// </summary>
        public static event Action<int> AfterDeleted;

        /// <summary>
        /// Passes only the group's id, not the entity; does nothing when no handler is attached.
        /// </summary>
        internal static void InvokeAfterDeleted(int groupID)
        {
            if (AfterDeleted != null)
                AfterDeleted(groupID);
        }

        /// <summary>
        /// Wiring the membership set to the callbacks makes adding a SensorGroupRel here set its
        /// SensorGroup reference; the job reference starts unloaded.
        /// </summary>
        public SensorGroup()
        {
            _SensorGroupRel = new EntitySet<SensorGroupRel>(new Action<SensorGroupRel>(attach_SensorGroupRel), new Action<SensorGroupRel>(detach_SensorGroupRel));
            _Job = default(EntityRef<Job>);
        }

        /// <summary>
        /// Identity assigned by the database on insert and copied back by AutoSync; a new group
        /// holds 0 until its insert is submitted.
        /// </summary>
        [Column(Storage = "_GroupID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int GroupID
        {
            get { return _GroupID; }
            set
            {
                if (_GroupID != value)
                {
                    SendPropertyChanging();
                    _GroupID = value;
                    SendPropertyChanged("GroupID");
                }
            }
        }

        [Column(Storage = "_GroupName", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string GroupName
        {
            get { return _GroupName; }
            set
            {
                if (_GroupName != value)
                {
                    SendPropertyChanging();
                    _GroupName = value;
                    SendPropertyChanged("GroupName");
                }
            }
        }

        /// <summary>
        /// A differing raw JobID throws ForeignKeyReferenceAlreadyHasValueException once Job has
        /// been loaded or assigned; after that the key follows the Job setter.
        /// </summary>
        [Column(Storage = "_JobID", DbType = "Int NOT NULL")]
        public int JobID
        {
            get { return _JobID; }
            set
            {
                if (_JobID != value)
                {
                    if (_Job.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    SendPropertyChanging();
                    _JobID = value;
                    SendPropertyChanged("JobID");
                }
            }
        }

        /// <summary>
        /// Nullable comparison: going from null to 0 or back counts as a change and raises both
        /// events.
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
        /// Joins GroupID to SensorGroupRel.SensorGroupID; Assign copies the given rows into the
        /// existing set so its callbacks stay wired.
        /// </summary>
        [Association(Name = "SensorGroup_SensorGroupRel", Storage = "_SensorGroupRel", ThisKey = "GroupID", OtherKey = "SensorGroupID")]
        public EntitySet<SensorGroupRel> SensorGroupRel
        {
            get { return _SensorGroupRel; }
            set { _SensorGroupRel.Assign(value); }
        }

        /// <summary>
        /// DeleteOnNull means setting Job to null marks the group for deletion on submit instead of
        /// leaving it with JobID 0.
        /// </summary>
        [Association(Name = "Job_SensorGroup", Storage = "_Job", ThisKey = "JobID", OtherKey = "ID", IsForeignKey = true, DeleteOnNull = true)]
        public Job Job
        {
            get { return _Job.Entity; }
            set
            {
                Job previousValue = _Job.Entity;
                if (previousValue != value || !_Job.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // Cleared before Remove, and the new job stored before Add, so a call back
                        // into this setter finds no change and returns.
                        _Job.Entity = null;
                        previousValue.SensorGroup.Remove(this);
                    }
                    _Job.Entity = value;
                    if (value != null)
                    {
                        value.SensorGroup.Add(this);
                        // Written to the field because the JobID setter would throw once the
                        // reference is assigned. Example: moving a group to the job with ID 4
                        // removes it from the old job's SensorGroup set, adds it to job 4's set
                        // and sets JobID to 4.
                        _JobID = value.ID;
                    }
                    else
                    {
                        _JobID = default(int);
                    }
                    SendPropertyChanged("Job");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs before each write so a tracking DataContext records the original values before any
        /// field changes.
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
        /// Pointing the row's SensorGroup here copies GroupID into its key; the detach path nulls
        /// it, which zeroes the key and, through DeleteOnNull on that association, marks the row
        /// for deletion on submit.
        /// </summary>
        private void attach_SensorGroupRel(SensorGroupRel entity)
        {
            SendPropertyChanging();
            entity.SensorGroup = this;
        }

        private void detach_SensorGroupRel(SensorGroupRel entity)
        {
            SendPropertyChanging();
            entity.SensorGroup = null;
        }
    }

    /// <summary>
    /// Shared by the membership events: the sensor's id first, then the group's id.
    /// </summary>
    public delegate void SensorGroupRelEvent(int sensorID, int sensorGroupID);

    /// <summary>
    /// SensorID and SensorGroupID together form the primary key, so a given sensor can appear in a
    /// given group only once in the table.
    /// </summary>
    [Table]
    public class SensorGroupRel : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _SensorID;
        private int _SensorGroupID;
        private EntityRef<SensorGroup> _SensorGroup;
        private EntityRef<Sensor> _Sensor;

        /// <summary>
        /// Occurs after an SensorID has been added to SensorGroup
        /// </summary>
        public static event SensorGroupRelEvent Added;
        /// <summary>
        /// Occurs before an SensorID removed from SensorGroup
        /// </summary>
        public static event SensorGroupRelEvent BeforeDelete;
        /// <summary>
        /// Occurs after an SensorID removed from SensorGroup
        /// </summary>
        public static event SensorGroupRelEvent AfterDelete;

        /// <summary>
        /// Internal, like the other Invoke methods, so only code in this assembly can raise these
        /// events; each does nothing when no handler is attached.
        /// </summary>
        internal static void InvokeAdded(int sensorID, int sensorGroupID)
        {
            if (Added != null)
                Added(sensorID, sensorGroupID);
        }

        internal static void InvokeBeforeDelete(int sensorID, int sensorGroupID)
        {
            if (BeforeDelete != null)
                BeforeDelete(sensorID, sensorGroupID);
        }

        internal static void InvokeAfterDelete(int sensorID, int sensorGroupID)
        {
            if (AfterDelete != null)
                AfterDelete(sensorID, sensorGroupID);
        }

        public SensorGroupRel()
        {
            _SensorGroup = default(EntityRef<SensorGroup>);
            _Sensor = default(EntityRef<Sensor>);
        }

        /// <summary>
        /// One half of the composite key and a foreign key: once Sensor is loaded or assigned, a
        /// differing raw value throws, so on a tracked row the sensor changes only through Sensor.
        /// </summary>
        [Column(Storage = "_SensorID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int SensorID
        {
            get { return _SensorID; }
            set
            {
                if (_SensorID != value)
                {
                    if (_Sensor.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    SendPropertyChanging();
                    _SensorID = value;
                    SendPropertyChanged("SensorID");
                }
            }
        }

        /// <summary>
        /// Same guard for the group half of the key, tied to the SensorGroup reference.
        /// </summary>
        [Column(Storage = "_SensorGroupID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int SensorGroupID
        {
            get { return _SensorGroupID; }
            set
            {
                if (_SensorGroupID != value)
                {
                    if (_SensorGroup.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    SendPropertyChanging();
                    _SensorGroupID = value;
                    SendPropertyChanged("SensorGroupID");
                }
            }
        }

        /// <summary>
        /// Moves the row between groups' SensorGroupRel sets and copies GroupID into SensorGroupID;
        /// null zeroes the key and, with DeleteOnNull, marks the row for deletion on submit.
        /// </summary>
        [Association(Name = "SensorGroup_SensorGroupRel", Storage = "_SensorGroup", ThisKey = "SensorGroupID", OtherKey = "GroupID", IsForeignKey = true, DeleteOnNull = true)]
        public SensorGroup SensorGroup
        {
            get { return _SensorGroup.Entity; }
            set
            {
                SensorGroup previousValue = _SensorGroup.Entity;
                if (previousValue != value || !_SensorGroup.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // Cleared before Remove so a call back into this setter with null finds
                        // nothing to change.
                        _SensorGroup.Entity = null;
                        previousValue.SensorGroupRel.Remove(this);
                    }
                    _SensorGroup.Entity = value;
                    if (value != null)
                    {
                        value.SensorGroupRel.Add(this);
                        _SensorGroupID = value.GroupID;
                    }
                    else
                    {
                        _SensorGroupID = default(int);
                    }
                    SendPropertyChanged("SensorGroup");
                }
            }
        }

        /// <summary>
        /// Mirror for the sensor half: the row moves between sensors' SensorGroupRel sets and
        /// SensorID follows the sensor's ID, or 0 when cleared. Example: assigning sensor 5 to a
        /// row already in group 2 gives the key pair (5, 2).
        /// </summary>
        [Association(Name = "Sensor_SensorGroupRel", Storage = "_Sensor", ThisKey = "SensorID", OtherKey = "ID", IsForeignKey = true, DeleteOnNull = true)]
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
                        previousValue.SensorGroupRel.Remove(this);
                    }
                    _Sensor.Entity = value;
                    if (value != null)
                    {
                        value.SensorGroupRel.Add(this);
                        // Written to the field because the SensorID setter would throw now that
                        // the reference is assigned.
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

        /// <summary>
        /// Shared empty-name args: listeners learn this row is about to change, not which property.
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
    }
}
