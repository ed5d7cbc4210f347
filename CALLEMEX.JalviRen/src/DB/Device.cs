/*
 * Maps one row of the Device table for LINQ to SQL and keeps both ends of its links in step. Every
 * column setter returns early on an equal value; otherwise it raises PropertyChanging before
 * storing and PropertyChanged after, so listeners, including the data context's change tracking,
 * hear only of real edits. The Node set and the Plugin reference are wired to their other ends.
 * Adding a node to Node calls attach_Node, which points that node back at this device. Assigning
 * Plugin moves this device from the old plugin's Device set to the new one and copies the plugin's
 * ID into the key field.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    /// <summary>
    /// One device a plug-in has opened. DeviceID is the stream's own name, unique within its
    /// plug-in; Name is what the user sees and may rename. Nodes heard through the device point
    /// here.
    /// </summary>
    [Table]
    public class Device : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared args object with an empty property name is reused for every PropertyChanging
        /// event, so no allocation is made per change. Only PropertyChanged names the property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _ID;
        private string _DeviceID;
        private string _Name;
        private int _PluginID;
        private string _Settings;
        private long? _Timer;
        private int _PollingMax;
        /// <summary>
        /// Child nodes whose DeviceID column equals this device's ID.
        /// </summary>
        private EntitySet<Node> _Node;
        /// <summary>
        /// Starts as default, meaning neither loaded nor assigned; the PluginID setter checks this
        /// state before allowing a raw key change.
        /// </summary>
        private EntityRef<Plugin> _Plugin;

        public Device()
        {
            // The two callbacks run whenever a node joins or leaves the set, which keeps that
            // node's own Device reference and DeviceID matching this set.
            _Node = new EntitySet<Node>(new System.Action<Node>(attach_Node), new System.Action<Node>(detach_Node));
            _Plugin = default(EntityRef<Plugin>);
        }

        /// <summary>
        /// The database assigns this on insert, so a new device reads 0 until SubmitChanges.
        /// </summary>
        [Column(Storage = "_ID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID
        {
            get { return _ID; }
            set
            {
                // An equal value returns at once, so reassigning the current value raises no
                // events and marks nothing as changed.
                if (_ID != value)
                {
                    SendPropertyChanging();
                    _ID = value;
                    SendPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// The column is NOT NULL, so a device needs a DeviceID before it is inserted.
        /// </summary>
        [Column(Storage = "_DeviceID", DbType = "NVarChar(255) NOT NULL", CanBeNull = false)]
        public string DeviceID
        {
            get { return _DeviceID; }
            set
            {
                if (_DeviceID != value)
                {
                    SendPropertyChanging();
                    _DeviceID = value;
                    SendPropertyChanged("DeviceID");
                }
            }
        }

        [Column(Storage = "_Name", DbType = "NVarChar(255)")]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    SendPropertyChanging();
                    _Name = value;
                    SendPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Raw key to Plugin.ID. The Plugin setter writes _PluginID directly instead of going
        /// through here, so that path raises only a "Plugin" change, not a "PluginID" one.
        /// </summary>
        [Column(Storage = "_PluginID", DbType = "Int NOT NULL")]
        public int PluginID
        {
            get { return _PluginID; }
            set
            {
                if (_PluginID != value)
                {
                    // Once the Plugin reference is loaded or assigned, change it instead.
                    if (_Plugin.HasLoadedOrAssignedValue)
                        throw new ForeignKeyReferenceAlreadyHasValueException();
                    SendPropertyChanging();
                    _PluginID = value;
                    SendPropertyChanged("PluginID");
                }
            }
        }

        /// <summary>
        /// NText cannot take part in the concurrency check, so this column is left out of it.
        /// </summary>
        [Column(Storage = "_Settings", DbType = "NText", UpdateCheck = UpdateCheck.Never)]
        public string Settings
        {
            get { return _Settings; }
            set
            {
                if (_Settings != value)
                {
                    SendPropertyChanging();
                    _Settings = value;
                    SendPropertyChanged("Settings");
                }
            }
        }

        /// <summary>
        /// The autonomous timer in milliseconds, or null when none has been set for this device.
        /// </summary>
        [Column(Storage = "_Timer", DbType = "BigInt")]
        public long? Timer
        {
            get { return _Timer; }
            set
            {
                if (_Timer != value)
                {
                    SendPropertyChanging();
                    _Timer = value;
                    SendPropertyChanged("Timer");
                }
            }
        }

        /// <summary>
        /// The most nodes polled at once on this device's bus.
        /// </summary>
        [Column(Storage = "_PollingMax", DbType = "Int NOT NULL")]
        public int PollingMax
        {
            get { return _PollingMax; }
            set
            {
                if (_PollingMax != value)
                {
                    SendPropertyChanging();
                    _PollingMax = value;
                    SendPropertyChanged("PollingMax");
                }
            }
        }

        /// <summary>
        /// Assigning this property replaces the set's contents through Assign rather than swapping
        /// the set object, so the attach and detach callbacks stay wired.
        /// </summary>
        [Association(Name = "Device_Node", Storage = "_Node", ThisKey = "ID", OtherKey = "DeviceID")]
        public EntitySet<Node> Node
        {
            get { return _Node; }
            set { _Node.Assign(value); }
        }

        [Association(Name = "Plugin_Device", Storage = "_Plugin", ThisKey = "PluginID", OtherKey = "ID", IsForeignKey = true)]
        public Plugin Plugin
        {
            get { return _Plugin.Entity; }
            set
            {
                Plugin previousValue = _Plugin.Entity;
                // The body also runs when the value is unchanged but nothing has been loaded or
                // assigned yet, so the first assignment, even of null, marks the reference as
                // assigned.
                if (previousValue != value || !_Plugin.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    if (previousValue != null)
                    {
                        // The reference is cleared before removing from the old plugin's set. If
                        // that removal sets Plugin to null again, the nested call finds the
                        // reference already null and assigned, and returns at once.
                        _Plugin.Entity = null;
                        previousValue.Device.Remove(this);
                    }
                    _Plugin.Entity = value;
                    if (value != null)
                    {
                        // The new reference is stored before this Add. If the new plugin's set
                        // assigns Plugin back, the nested call sees an equal value and does
                        // nothing.
                        value.Device.Add(this);
                        // Writes the field directly, because the PluginID setter would throw now
                        // that the reference is assigned.
                        _PluginID = value.ID;
                    }
                    else
                    {
                        // With no plugin, the key falls back to 0.
                        _PluginID = default(int);
                    }
                    SendPropertyChanged("Plugin");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs before every change, always with the shared empty-name args.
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
        /// Runs after a node is added to Node. Pointing the node at this device makes Node's setter
        /// copy this ID into its DeviceID.
        /// </summary>
        private void attach_Node(Node entity)
        {
            SendPropertyChanging();
            entity.Device = this;
        }

        /// <summary>
        /// Runs after a node leaves Node. Setting its Device to null also sets that node's DeviceID
        /// to null.
        /// </summary>
        private void detach_Node(Node entity)
        {
            SendPropertyChanging();
            entity.Device = null;
        }
    }
}
