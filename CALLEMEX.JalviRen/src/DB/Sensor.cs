/*
 * Maps one sensor row to an object for LINQ to SQL, with scalar column properties, parent links
 * (node, sensor type, wood type, compensating temperature sensor) and child collections (dependent
 * sensors, alarms, data, group links). Every setter raises PropertyChanging before a change and
 * PropertyChanged after it, which is how a DataContext tracks edits. Association setters and the
 * EntitySet attach/detach callbacks keep both ends of each link and the foreign-key field in step.
 * Static events let other code hear about sensor creation, updates and deletion, raised through
 * the internal Invoke methods. CopyConfiguration and Import fill a sensor's settings from another
 * JalviRen sensor or from an Analytics sensor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.DB;
using System.Data;
using CALLEMEX.Analytics;

namespace CALLEMEX.JalviRen.DB
{
	/// <summary>
	/// With no Name given, LINQ to SQL maps this class to a table named after the class.
	/// </summary>
	[Table]
	public class Sensor : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every SendPropertyChanging call, so each changing notification reports an
        /// empty property name and no arguments object is allocated per change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        /// <summary>
        /// Backing fields named by the Storage settings of the Column and Association attributes,
        /// so LINQ to SQL reads and writes these directly when loading rows and skips the setters
        /// and their notifications.
        /// </summary>
        private int _ID;
        private string _Name;
        private byte _SensorType;
        private byte _State;
        private int _PollingFreq;
        private byte _Input;
        private string _Comments;
        private int _WoodTypeID;
        private int? _TempSensorID;
        private int _NodeID;
        private DateTime _Created;
        private DateTime _Modified;
        private int? _AnalyticsID;
        private long _Offset;
        private double _Custom1;
        private double _Custom2;
        private double _Custom3;
        /// <summary>
        /// Sensors whose TempSensorID points at this sensor, that is, the sensors this one
        /// compensates.
        /// </summary>
        private EntitySet<Sensor> _Sensor_TempSensor;
        private EntitySet<SensorAlarm> _SensorAlarm;
        private EntitySet<SensorData> _SensorData;
        private EntitySet<SensorGroupRel> _SensorGroupRel;
        /// <summary>
        /// Parent references start empty and report HasLoadedOrAssignedValue as false until loaded
        /// from the database or assigned.
        /// </summary>
        private EntityRef<Node> _Node;
        private EntityRef<SensorType> _SensorTypeSensorType;
        private EntityRef<Sensor> _TempSensor;
        private EntityRef<WoodTypes> _WoodTypes;

        /// <summary>
        /// Copies settings from source onto this sensor, then rebuilds temperature-compensation
        /// links using sensors on this sensor's own Node, matched by Input number. This sensor's
        /// Node must be set, and SingleOrDefault throws if two sensors on that node share the
        /// matched input. ID, Input, NodeID, Created and AnalyticsID are not copied.
        /// </summary>
        public void CopyConfiguration(Sensor source)
        {
            this.Name = source.Name;
            // Assigned through the association, which also sets the SensorType byte; setting the
            // byte directly would throw once the association is loaded.
            this.SensorTypeSensorType = source.SensorTypeSensorType;
            this.WoodTypeID = source.WoodTypeID;
            this.Offset = source.Offset;
            this.State = source.State;
            this.PollingFreq = source.PollingFreq;
            this.Custom1 = source.Custom1;
            this.Custom2 = source.Custom2;
            this.Custom3 = source.Custom3;
            this.Comments = source.Comments;
            // Stamped with the current UTC time rather than copied from source.
            this.Modified = DateTime.UtcNow;

            // A compensating sensor is kept only when it sits on the same node as source. Example:
            // source on node A at input 2 is compensated by A's input 5; this sensor on node B is
            // then linked to B's input-5 sensor, if one exists and its type is a temperature type.
            // In every other case the link is cleared.
            if (source.TempSensor != null && source.TempSensor.NodeID == source.NodeID)
            {
                // the compensating sensor is on the same node. save the ID
                Sensor depSensor = this.Node.Sensor.SingleOrDefault(s => s.Input == source.TempSensor.Input);

                if (depSensor != null)
                {
                    if (depSensor.SensorTypeSensorType.IsTemperature)
                        this.TempSensor = depSensor;
                    else
                        this.TempSensorID = null;
                }
                else
                    this.TempSensorID = null;
            }
            else
                this.TempSensorID = null;

            // copy compensating sensors from the source sensor
            foreach (Sensor s in source.Sensor_TempSensor.Where(s => s.Node == source.Node))
            {
                Sensor depSensor = this.Node.Sensor.SingleOrDefault(s2 => s2.Input == s.Input);

                // A match is skipped when it is missing or its type does not allow temperature
                // compensation.
                if (depSensor != null && depSensor.SensorTypeSensorType.AllowTempComp)
                {
                    depSensor.TempSensor = this;
                    this.Sensor_TempSensor.Add(depSensor);
                }
            }
        }

        /// <summary>
        /// Cast for the SensorType property.
        /// </summary>
        public SensorTypeEnum Type
        {
            // Goes through the SensorType setter, so it throws
            // ForeignKeyReferenceAlreadyHasValueException if SensorTypeSensorType is already
            // loaded or assigned and the value differs.
            get { return (SensorTypeEnum)SensorType; }
            set { SensorType = (byte)value; }
        }

        /// <summary>
        /// Cast for the State property.
        /// </summary>
        public PollingState PollingState
        {
            // Goes through the State setter; no foreign key is involved, so any byte value is
            // stored.
            get { return (PollingState)State; }
            set { State = (byte)value; }
        }

        /// <summary>
        /// Event fired when a sensor is updated. This event should be invoked by every
        /// method that updates a sensor.
        /// </summary>
        public static event Action<Sensor> SensorUpdated;
        /// <summary>
        /// Event fired when a sensor is created. This event should be invoked when a new
        /// sensor is added through the Database Manager.
        /// </summary>
        public static event Action<int> SensorCreated;
        /// <summary>
        /// Event fired when a sensor is deleted. This event should be invoked by any method
        /// that deletes a sensor.
        /// </summary>
        public static event Action<int> BeforeSensorDeleted;
        /// <summary>
        /// Raised through InvokeAfterSensorDeleted; like BeforeSensorDeleted it passes only the
        /// sensor ID.
        /// </summary>
        public static event Action<int> AfterSensorDeleted;

        /// <summary>
        /// An event with no subscribers is null, hence the check before calling. Handlers on these
        /// static events stay referenced until they unsubscribe.
        /// </summary>
        internal static void InvokeBeforeSensorDeleted(int sensorID)
        {
            if (BeforeSensorDeleted != null)
                BeforeSensorDeleted(sensorID);
        }

        internal static void InvokeAfterSensorDeleted(int sensorID)
        {
            if (AfterSensorDeleted != null)
                AfterSensorDeleted(sensorID);
        }

        internal static void InvokeSensorCreated(int sensorID)
        {
            if (SensorCreated != null)
                SensorCreated(sensorID);
        }

        /// <summary>
        /// Runs only when some other code calls it; no setter in this class raises SensorUpdated.
        /// </summary>
        internal static void InvokeSensorUpdate(Sensor updatedSensor)
        {
            if (SensorUpdated != null)
                SensorUpdated(updatedSensor);
        }

        /// <summary>
        /// Produces a string of form [node.phyid, sensor.input + 1] sensor.name
        /// </summary>
        public override string ToString()
        {
            // Input is shown plus one. Example: Node.PhyID 12, Input 0, Name "Probe" gives "[12,1]
            // Probe". Needs Node to be set.
            return string.Format("[{0},{1}] {2}", this.Node.PhyID, this.Input + 1, this.Name);
        }      

        /// <summary>
        /// Create a JalviRen sensor using the given sensor as a template.
        /// </summary>
        internal void Import(CALLEMEX.Analytics.Sensor sensor)
        {
            // Node is not set here, so the caller must attach the sensor to a node before
            // submitting; NodeID is a NOT NULL column.
            this.Name = sensor.Name;
            this.Input = sensor.Input;
            // Set through the byte, which is allowed because a new sensor has no
            // SensorTypeSensorType loaded yet.
            SensorType = sensor.JalviRenSensorType;
            Created = sensor.Created;
            Modified = sensor.Modified;
            WoodTypeID = sensor.WoodSpeciesID;
            // Keeps the Analytics sensor's ID so the imported row can be related back to its
            // source.
            AnalyticsID = sensor.SensorID;
            Offset = sensor.Offset;
            Comments = sensor.Comments;
            // Imported sensors always start in the NotPolling state, whatever the source's state.
            PollingState = CALLEMEX.JalviRen.Data.PollingState.NotPolling;

            Custom1 = sensor.Custom1;
            Custom2 = sensor.Custom2;
            Custom3 = sensor.Custom3;
        }

        /// <summary>
        /// Wires each child collection to attach/detach callbacks, so adding or removing a child
        /// through the set also sets or clears the child's reference back to this sensor.
        /// </summary>
        public Sensor()
        {
            this._Sensor_TempSensor = new EntitySet<Sensor>(new Action<Sensor>(this.attach_Sensor_TempSensor), new Action<Sensor>(this.detach_Sensor_TempSensor));
            this._SensorAlarm = new EntitySet<SensorAlarm>(new Action<SensorAlarm>(this.attach_SensorAlarm), new Action<SensorAlarm>(this.detach_SensorAlarm));
            this._SensorData = new EntitySet<SensorData>(new Action<SensorData>(this.attach_SensorData), new Action<SensorData>(this.detach_SensorData));
            this._SensorGroupRel = new EntitySet<SensorGroupRel>(new Action<SensorGroupRel>(this.attach_SensorGroupRel), new Action<SensorGroupRel>(this.detach_SensorGroupRel));
            this._Node = default(EntityRef<Node>);
            this._SensorTypeSensorType = default(EntityRef<SensorType>);
            this._TempSensor = default(EntityRef<Sensor>);
            this._WoodTypes = default(EntityRef<WoodTypes>);
        }

        /// <summary>
        /// Assigned by the database as an identity and, through AutoSync.OnInsert, copied back
        /// after insert; before that a new sensor's ID holds the int default of 0.
        /// </summary>
        [Column(Storage = "_ID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID
        {
            get { return this._ID; }
            set
            {
                // Setters raise notifications only when the value really changes; every scalar
                // setter below follows this pattern.
                if (this._ID != value)
                {
                    // Raised before the field changes so the change tracker can keep the original
                    // values.
                    this.SendPropertyChanging();
                    this._ID = value;
                    this.SendPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// Nullable column, so Name may be null.
        /// </summary>
        [Column(Storage = "_Name", DbType = "NVarChar(55)")]
        public string Name
        {
            get { return this._Name; }
            set
            {
                if (this._Name != value)
                {
                    this.SendPropertyChanging();
                    this._Name = value;
                    this.SendPropertyChanged("Name");
                }
            }
        }

        [Column(Storage = "_SensorType", DbType = "TinyInt NOT NULL")]
        public byte SensorType
        {
            get { return this._SensorType; }
            set
            {
                if (this._SensorType != value)
                {
                    // A foreign-key field may not change once its association holds an entity;
                    // change it through SensorTypeSensorType instead.
                    if (this._SensorTypeSensorType.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    this.SendPropertyChanging();
                    this._SensorType = value;
                    this.SendPropertyChanged("SensorType");
                }
            }
        }

        [Column(Storage = "_State", DbType = "TinyInt NOT NULL")]
        public byte State
        {
            get { return this._State; }
            set
            {
                if (this._State != value)
                {
                    this.SendPropertyChanging();
                    this._State = value;
                    this.SendPropertyChanged("State");
                }
            }
        }

        [Column(Storage = "_PollingFreq", DbType = "Int NOT NULL")]
        public int PollingFreq
        {
            get { return this._PollingFreq; }
            set
            {
                if (this._PollingFreq != value)
                {
                    this.SendPropertyChanging();
                    this._PollingFreq = value;
                    this.SendPropertyChanged("PollingFreq");
                }
            }
        }

        /// <summary>
        /// Used with NodeID to find a sensor's counterpart in CopyConfiguration; ToString shows it
        /// plus one.
        /// </summary>
        [Column(Storage = "_Input", DbType = "TinyInt NOT NULL")]
        public byte Input
        {
            get { return this._Input; }
            set
            {
                if (this._Input != value)
                {
                    this.SendPropertyChanging();
                    this._Input = value;
                    this.SendPropertyChanged("Input");
                }
            }
        }

        [Column(Storage = "_Comments", DbType = "NVarChar(255)")]
        public string Comments
        {
            get { return this._Comments; }
            set
            {
                if (this._Comments != value)
                {
                    this.SendPropertyChanging();
                    this._Comments = value;
                    this.SendPropertyChanged("Comments");
                }
            }
        }

        /// <summary>
        /// Throws if WoodTypes is already loaded or assigned and the value differs; change it
        /// through the WoodTypes association in that case.
        /// </summary>
        [Column(Storage = "_WoodTypeID", DbType = "Int NOT NULL")]
        public int WoodTypeID
        {
            get { return this._WoodTypeID; }
            set
            {
                if (this._WoodTypeID != value)
                {
                    if (this._WoodTypes.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    this.SendPropertyChanging();
                    this._WoodTypeID = value;
                    this.SendPropertyChanged("WoodTypeID");
                }
            }
        }

        /// <summary>
        /// Null means no compensating sensor. Throws if TempSensor is already loaded or assigned
        /// and the value differs.
        /// </summary>
        [Column(Storage = "_TempSensorID", DbType = "Int")]
        public int? TempSensorID
        {
            get { return this._TempSensorID; }
            set
            {
                if (this._TempSensorID != value)
                {
                    if (this._TempSensor.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    this.SendPropertyChanging();
                    this._TempSensorID = value;
                    this.SendPropertyChanged("TempSensorID");
                }
            }
        }

        /// <summary>
        /// Throws if Node is already loaded or assigned and the value differs; the Node setter
        /// writes the backing field directly instead.
        /// </summary>
        [Column(Storage = "_NodeID", DbType = "Int NOT NULL")]
        public int NodeID
        {
            get { return this._NodeID; }
            set
            {
                if (this._NodeID != value)
                {
                    if (this._Node.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    this.SendPropertyChanging();
                    this._NodeID = value;
                    this.SendPropertyChanged("NodeID");
                }
            }
        }

        [Column(Storage = "_Created", DbType = "DateTime NOT NULL")]
        public DateTime Created
        {
            get { return this._Created; }
            set
            {
                if (this._Created != value)
                {
                    this.SendPropertyChanging();
                    this._Created = value;
                    this.SendPropertyChanged("Created");
                }
            }
        }

        /// <summary>
        /// CopyConfiguration sets this to UTC, while Import copies the source's value as is.
        /// </summary>
        [Column(Storage = "_Modified", DbType = "DateTime NOT NULL")]
        public DateTime Modified
        {
            get { return this._Modified; }
            set
            {
                if (this._Modified != value)
                {
                    this.SendPropertyChanging();
                    this._Modified = value;
                    this.SendPropertyChanged("Modified");
                }
            }
        }

        /// <summary>
        /// Nullable; Import fills it with the Analytics sensor's ID.
        /// </summary>
        [Column(Storage = "_AnalyticsID", DbType = "Int")]
        public int? AnalyticsID
        {
            get { return this._AnalyticsID; }
            set
            {
                if (this._AnalyticsID != value)
                {
                    this.SendPropertyChanging();
                    this._AnalyticsID = value;
                    this.SendPropertyChanged("AnalyticsID");
                }
            }
        }

        [Column(Storage = "_Offset", DbType = "BigInt NOT NULL")]
        public long Offset
        {
            get { return this._Offset; }
            set
            {
                if (this._Offset != value)
                {
                    this.SendPropertyChanging();
                    this._Offset = value;
                    this.SendPropertyChanged("Offset");
                }
            }
        }

        /// <summary>
        /// Custom1 to Custom3 are copied as is by both CopyConfiguration and Import.
        /// </summary>
        [Column(Storage = "_Custom1", DbType = "Float NOT NULL")]
        public double Custom1
        {
            get { return this._Custom1; }
            set
            {
                if (this._Custom1 != value)
                {
                    this.SendPropertyChanging();
                    this._Custom1 = value;
                    this.SendPropertyChanged("Custom1");
                }
            }
        }

        [Column(Storage = "_Custom2", DbType = "Float NOT NULL")]
        public double Custom2
        {
            get { return this._Custom2; }
            set
            {
                if (this._Custom2 != value)
                {
                    this.SendPropertyChanging();
                    this._Custom2 = value;
                    this.SendPropertyChanged("Custom2");
                }
            }
        }

        [Column(Storage = "_Custom3", DbType = "Float NOT NULL")]
        public double Custom3
        {
            get { return this._Custom3; }
            set
            {
                if (this._Custom3 != value)
                {
                    this.SendPropertyChanging();
                    this._Custom3 = value;
                    this.SendPropertyChanged("Custom3");
                }
            }
        }

        /// <summary>
        /// Shares the association name "Sensor_Sensor" with TempSensor: this is the one-to-many
        /// side, matching this ID to other sensors' TempSensorID. Assign replaces the contents and
        /// fires the detach and attach callbacks for the items removed and added.
        /// </summary>
        [Association(Name = "Sensor_Sensor", Storage = "_Sensor_TempSensor", ThisKey = "ID", OtherKey = "TempSensorID")]
        public EntitySet<Sensor> Sensor_TempSensor
        {
            get { return this._Sensor_TempSensor; }
            set { this._Sensor_TempSensor.Assign(value); }
        }

        [Association(Name = "Sensor_SensorAlarm", Storage = "_SensorAlarm", ThisKey = "ID", OtherKey = "SensorID")]
        public EntitySet<SensorAlarm> SensorAlarm
        {
            get { return this._SensorAlarm; }
            set { this._SensorAlarm.Assign(value); }
        }

        /// <summary>
        /// The foreign-key column on SensorData is named Sensor; its reference property is
        /// SensorSensor, which attach_SensorData sets.
        /// </summary>
        [Association(Name = "Sensor_SensorData", Storage = "_SensorData", ThisKey = "ID", OtherKey = "Sensor")]
        public EntitySet<SensorData> SensorData
        {
            get { return this._SensorData; }
            set { this._SensorData.Assign(value); }
        }

        [Association(Name = "Sensor_SensorGroupRel", Storage = "_SensorGroupRel", ThisKey = "ID", OtherKey = "SensorID")]
        public EntitySet<SensorGroupRel> SensorGroupRel
        {
            get { return this._SensorGroupRel; }
            set { this._SensorGroupRel.Assign(value); }
        }

        /// <summary>
        /// Node, SensorTypeSensorType, TempSensor and WoodTypes share one pattern, traced under
        /// TempSensor below.
        /// </summary>
        [Association(Name = "Node_Sensor", Storage = "_Node", ThisKey = "NodeID", OtherKey = "ID", IsForeignKey = true)]
        public Node Node
        {
            get { return this._Node.Entity; }
            set
            {
                Node previousValue = this._Node.Entity;
                // Runs when the entity differs or nothing is loaded or assigned yet, so a first
                // assignment of the same value is still recorded.
                if (previousValue != value || !this._Node.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        this._Node.Entity = null;
                        previousValue.Sensor.Remove(this);
                    }
                    this._Node.Entity = value;
                    if (value != null)
                    {
                        value.Sensor.Add(this);
                        // The key is copied from the parent; a null Node stores 0, since the
                        // column is NOT NULL.
                        this._NodeID = value.ID;
                    }
                    else
                        this._NodeID = 0;
                    this.SendPropertyChanged("Node");
                }
            }
        }

        [Association(Name = "SensorType_Sensor", Storage = "_SensorTypeSensorType", ThisKey = "SensorType", OtherKey = "ID", IsForeignKey = true)]
        public SensorType SensorTypeSensorType
        {
            get { return this._SensorTypeSensorType.Entity; }
            set
            {
                SensorType previousValue = this._SensorTypeSensorType.Entity;
                if (previousValue != value || !this._SensorTypeSensorType.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        this._SensorTypeSensorType.Entity = null;
                        previousValue.Sensor.Remove(this);
                    }
                    this._SensorTypeSensorType.Entity = value;
                    if (value != null)
                    {
                        value.Sensor.Add(this);
                        // The sensor type's ID is copied into the byte column; null stores 0.
                        this._SensorType = value.ID;
                    }
                    else
                        this._SensorType = 0;
                    this.SendPropertyChanged("SensorTypeSensorType");
                }
            }
        }

        [Association(Name = "Sensor_Sensor", Storage = "_TempSensor", ThisKey = "TempSensorID", OtherKey = "ID", IsForeignKey = true)]
        public Sensor TempSensor
        {
            get { return this._TempSensor.Entity; }
            set
            {
                Sensor previousValue = this._TempSensor.Entity;
                // Enters when the entity differs, or when nothing has been loaded or assigned yet.
                if (previousValue != value || !this._TempSensor.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // Cleared before Remove. Remove fires detach_Sensor_TempSensor on the old
                        // sensor, which sets this.TempSensor to null again; with previousValue
                        // already null and the reference marked assigned, that nested call does
                        // nothing.
                        this._TempSensor.Entity = null;
                        previousValue.Sensor_TempSensor.Remove(this);
                    }
                    this._TempSensor.Entity = value;
                    if (value != null)
                    {
                        // Add fires attach_Sensor_TempSensor, which assigns value back to
                        // TempSensor; the reference already holds value, so the nested call does
                        // nothing.
                        value.Sensor_TempSensor.Add(this);
                        this._TempSensorID = value.ID;
                    }
                    else
                        this._TempSensorID = null;
                    this.SendPropertyChanged("TempSensor");
                }
            }
        }

        [Association(Name = "WoodTypes_Sensor", Storage = "_WoodTypes", ThisKey = "WoodTypeID", OtherKey = "ID", IsForeignKey = true)]
        public WoodTypes WoodTypes
        {
            get { return this._WoodTypes.Entity; }
            set
            {
                WoodTypes previousValue = this._WoodTypes.Entity;
                if (previousValue != value || !this._WoodTypes.HasLoadedOrAssignedValue)
                {
                    this.SendPropertyChanging();
                    if (previousValue != null)
                    {
                        this._WoodTypes.Entity = null;
                        previousValue.Sensor.Remove(this);
                    }
                    this._WoodTypes.Entity = value;
                    if (value != null)
                    {
                        value.Sensor.Add(this);
                        // A null wood type stores 0 in the NOT NULL WoodTypeID column.
                        this._WoodTypeID = value.ID;
                    }
                    else
                        this._WoodTypeID = 0;
                    this.SendPropertyChanged("WoodTypes");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sends the shared empty-name arguments, so listeners learn only that this object is about
        /// to change, not which property.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// A new arguments object carrying the property name is made for each change.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Called by the EntitySet when a sensor is added to Sensor_TempSensor; setting the child's
        /// TempSensor also sets its TempSensorID. This sensor also raises PropertyChanging, though
        /// none of its own columns change.
        /// </summary>
        private void attach_Sensor_TempSensor(Sensor entity)
        {
            this.SendPropertyChanging();
            entity.TempSensor = this;
        }

        /// <summary>
        /// Called on removal; clears the child's link, which sets its TempSensorID to null.
        /// </summary>
        private void detach_Sensor_TempSensor(Sensor entity)
        {
            this.SendPropertyChanging();
            entity.TempSensor = null;
        }

        /// <summary>
        /// Sets the alarm's reference back to this sensor when it is added to SensorAlarm.
        /// </summary>
        private void attach_SensorAlarm(SensorAlarm entity)
        {
            this.SendPropertyChanging();
            entity.Sensor = this;
        }

        private void detach_SensorAlarm(SensorAlarm entity)
        {
            this.SendPropertyChanging();
            entity.Sensor = null;
        }

        /// <summary>
        /// SensorData's reference property is SensorSensor, matching the Sensor key column named in
        /// the association above.
        /// </summary>
        private void attach_SensorData(SensorData entity)
        {
            this.SendPropertyChanging();
            entity.SensorSensor = this;
        }

        private void detach_SensorData(SensorData entity)
        {
            this.SendPropertyChanging();
            entity.SensorSensor = null;
        }

        /// <summary>
        /// Same pattern as the other callbacks, for group links added to SensorGroupRel.
        /// </summary>
        private void attach_SensorGroupRel(SensorGroupRel entity)
        {
            this.SendPropertyChanging();
            entity.Sensor = this;
        }

        /// <summary>
        /// Clears the group link's Sensor when it is removed from the set.
        /// </summary>
        private void detach_SensorGroupRel(SensorGroupRel entity)
        {
            this.SendPropertyChanging();
            entity.Sensor = null;
        }
    }
}
