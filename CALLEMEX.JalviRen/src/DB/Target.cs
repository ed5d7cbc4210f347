/*
 * Maps a Target row with an identity key, a name and two flags, and owns two child sets:
 * SensorAlarmTarget and TargetAction rows that point back through TargetID. Adding or removing a
 * child in either set runs an attach or detach callback that sets or clears the child's Target, so
 * both sides of each link stay consistent. Alongside the per-instance change notifications used by
 * LINQ to SQL, two static events let other code announce that a target was updated or deleted.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;
using System.IO.Ports;

namespace CALLEMEX.JalviRen.DB
{
    [Table]
    public class Target : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Reused for every PropertyChanging raise, which carries no property name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _ID;

        private string _Name;

        private bool _TriggerOnAll;

        private bool _ClearOnAll;

        private EntitySet<SensorAlarmTarget> _SensorAlarmTarget;

        private EntitySet<TargetAction> _TargetAction;

        public Target()
        {
            // Each set gets its own pair of callbacks, so the matching back-reference on the child
            // is set for each relationship.
            this._SensorAlarmTarget = new EntitySet<SensorAlarmTarget>(new System.Action<SensorAlarmTarget>(this.attach_SensorAlarmTarget), new System.Action<SensorAlarmTarget>(this.detach_SensorAlarmTarget));
            this._TargetAction = new EntitySet<TargetAction>(new System.Action<TargetAction>(this.attach_TargetAction), new System.Action<TargetAction>(this.detach_TargetAction));
        }

        /// <summary>
        /// The database generates the ID on insert, and AutoSync copies it back into this object
        /// after SubmitChanges.
        /// </summary>
        [Column(Storage = "_ID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                if ((this._ID != value))
                {
                    this.SendPropertyChanging();
                    this._ID = value;
                    this.SendPropertyChanged("ID");
                }
            }
        }

        [Column(Storage = "_Name", DbType = "NVarChar(255) NOT NULL", CanBeNull = false)]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                if ((this._Name != value))
                {
                    this.SendPropertyChanging();
                    this._Name = value;
                    this.SendPropertyChanged("Name");
                }
            }
        }

        [Column(Storage = "_TriggerOnAll", DbType = "Bit NOT NULL")]
        public bool TriggerOnAll
        {
            get
            {
                return this._TriggerOnAll;
            }
            set
            {
                if ((this._TriggerOnAll != value))
                {
                    this.SendPropertyChanging();
                    this._TriggerOnAll = value;
                    this.SendPropertyChanged("TriggerOnAll");
                }
            }
        }

        [Column(Storage = "_ClearOnAll", DbType = "Bit NOT NULL")]
        public bool ClearOnAll
        {
            get
            {
                return this._ClearOnAll;
            }
            set
            {
                if ((this._ClearOnAll != value))
                {
                    this.SendPropertyChanging();
                    this._ClearOnAll = value;
                    this.SendPropertyChanged("ClearOnAll");
                }
            }
        }
        [Association(Name = "Target_SensorAlarmTarget", Storage = "_SensorAlarmTarget", ThisKey = "ID", OtherKey = "TargetID")]
        public EntitySet<SensorAlarmTarget> SensorAlarmTarget
        {
            get
            {
                return this._SensorAlarmTarget;
            }
            set
            {
                // Assign replaces the set's contents with the given items, and each addition or
                // removal goes through the attach and detach callbacks.
                this._SensorAlarmTarget.Assign(value);
            }
        }
        [Association(Name="Target_TargetAction", Storage="_TargetAction", ThisKey="ID", OtherKey="TargetID")]
        public EntitySet<TargetAction> TargetAction
        {
            get
            {
                return this._TargetAction;
            }
            set
            {
                this._TargetAction.Assign(value);
            }
        }

        #region EVENTS
        /// <summary>
        /// Static, so a handler subscribes once for all targets and stays referenced until it
        /// unsubscribes. No setter in this class raises these events; they fire only through the
        /// Invoke methods below.
        /// </summary>
        public static event System.Action<Target> TargetUpdated;

        public static event System.Action<Target> TargetDeleted;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public static void InvokeTargetUpdated(Target target)
        {
            if (TargetUpdated != null)
                TargetUpdated(target);
        }

        public static void InvokeTargetDeleted(Target target)
        {
            if (TargetDeleted != null)
                TargetDeleted(target);
        }
  
        #endregion

        #region NOTIFICATION

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called by the SensorAlarmTarget set when a child is added. It raises PropertyChanging on
        /// this target and then points the child's Target at it.
        /// </summary>
        private void attach_SensorAlarmTarget(SensorAlarmTarget entity)
        {
            this.SendPropertyChanging();
            entity.Target = this;
        }

        /// <summary>
        /// Called when a child leaves the SensorAlarmTarget set; it sets that child's Target to
        /// null.
        /// </summary>
        private void detach_SensorAlarmTarget(SensorAlarmTarget entity)
        {
            this.SendPropertyChanging();
            entity.Target = null;
        }

        /// <summary>
        /// Sets the TargetAction's Target to this target, and that setter then copies this target's
        /// ID into TargetID.
        /// </summary>
        private void attach_TargetAction(TargetAction entity)
        {
            this.SendPropertyChanging();
            entity.Target = this;
        }

        private void detach_TargetAction(TargetAction entity)
        {
            this.SendPropertyChanging();
            entity.Target = null;
        }

        #endregion
    }
}
