/*
 * Maps one link row between a sensor alarm and a target for LINQ to SQL, keyed by both foreign key
 * columns. The key columns and the two EntityRef references must agree. A key setter refuses a
 * change once its reference is loaded or assigned. A reference setter writes the key itself and
 * moves this link between the old and new sides' SensorAlarmTarget sets. Every setter raises
 * PropertyChanging before writing, so a tracking DataContext keeps the old values.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    /// <summary>
    /// Link from a sensor alarm to a target. The key is the pair (SensorAlarmID, TargetID), so a
    /// target is linked to a given sensor alarm only once.
    /// </summary>
    [Table]
    public class SensorAlarmTarget : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _SensorAlarmID;
        private int _TargetID;
        private EntityRef<SensorAlarm> _SensorAlarm;
        private EntityRef<Target> _Target;

        public SensorAlarmTarget()
        {
            // A default EntityRef holds no entity and reports no loaded or assigned value; the key
            // setters and the reference setters both test that state.
            _SensorAlarm = default(EntityRef<SensorAlarm>);
            _Target = default(EntityRef<Target>);
        }

        [Column(Storage = "_SensorAlarmID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int SensorAlarmID
        {
            get { return _SensorAlarmID; }
            set
            {
                if (_SensorAlarmID != value)
                {
                    // Once the SensorAlarm reference is set, the ID comes from it, and changing
                    // the ID alone would leave the two disagreeing, so this throws
                    // ForeignKeyReferenceAlreadyHasValueException; change the alarm through
                    // SensorAlarm instead.
                    if (_SensorAlarm.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    SendPropertyChanging();
                    _SensorAlarmID = value;
                    SendPropertyChanged("SensorAlarmID");
                }
            }
        }

        [Column(Storage = "_TargetID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int TargetID
        {
            get { return _TargetID; }
            set
            {
                if (_TargetID != value)
                {
                    // Same guard for Target: once it is loaded or assigned, the link's target
                    // changes only through the Target property.
                    if (_Target.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    SendPropertyChanging();
                    _TargetID = value;
                    SendPropertyChanged("TargetID");
                }
            }
        }

        /// <summary>
        /// DeleteOnNull: removing this link from SensorAlarm.SensorAlarmTarget deletes it at
        /// submit.
        /// </summary>
        [Association(Name = "SensorAlarm_SensorAlarmTarget", Storage = "_SensorAlarm", ThisKey = "SensorAlarmID", OtherKey = "ID", IsForeignKey = true, DeleteOnNull = true)]
        public SensorAlarm SensorAlarm
        {
            get { return _SensorAlarm.Entity; }
            set
            {
                SensorAlarm previousValue = _SensorAlarm.Entity;
                // Also runs when the value is unchanged but nothing was ever loaded or assigned;
                // for example, setting null on a fresh link marks the reference assigned and sets
                // the key to 0.
                if (previousValue != value || !_SensorAlarm.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // Cleared first, so if removing the link from the old alarm's set leads
                        // back into this setter, the setter finds null already stored with a value
                        // assigned, and the condition above stops it.
                        _SensorAlarm.Entity = null;
                        previousValue.SensorAlarmTarget.Remove(this);
                    }
                    _SensorAlarm.Entity = value;
                    if (value != null)
                    {
                        value.SensorAlarmTarget.Add(this);
                        // The key is copied from the new alarm, so after this setter SensorAlarmID
                        // matches the reference.
                        _SensorAlarmID = value.ID;
                    }
                    else
                    {
                        _SensorAlarmID = default(int);
                    }
                    SendPropertyChanged("SensorAlarm");
                }
            }
        }

        /// <summary>
        /// Same rule from the target side: removing the link from Target.SensorAlarmTarget
        /// deletes it at submit.
        /// </summary>
        [Association(Name = "Target_SensorAlarmTarget", Storage = "_Target", ThisKey = "TargetID", OtherKey = "ID", IsForeignKey = true, DeleteOnNull = true)]
        public Target Target
        {
            get { return _Target.Entity; }
            set
            {
                Target previousValue = _Target.Entity;
                if (previousValue != value || !_Target.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        _Target.Entity = null;
                        // Same order as for SensorAlarm: clear the reference, then leave the old
                        // target's set, so a call back into this setter does nothing.
                        previousValue.SensorAlarmTarget.Remove(this);
                    }
                    _Target.Entity = value;
                    if (value != null)
                    {
                        value.SensorAlarmTarget.Add(this);
                        _TargetID = value.ID;
                    }
                    else
                    {
                        _TargetID = default(int);
                    }
                    SendPropertyChanged("Target");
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
    }
}
