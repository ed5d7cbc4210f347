/*
 * Plugin is a LINQ to SQL entity whose mapped setters raise PropertyChanging before a write and
 * PropertyChanged after it, so the DataContext can track and submit the change. The Device
 * collection is built with attach and detach callbacks, which set or clear each device's Plugin
 * reference as it is added or removed.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    /// <summary>
    /// One row per hardware plug-in, matched by Name, with the plug-in's settings XML. The devices
    /// the plug-in has opened hang off it.
    /// </summary>
    [Table]
    public class Plugin : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance with an empty property name, because PropertyChanging only signals
        /// that some property of this entity is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _ID;
        private string _Name;
        private string _Settings;
        private EntitySet<Device> _Device;

        public Plugin()
        {
            // These callbacks run on every Add and Remove, including those made by Assign.
            _Device = new EntitySet<Device>(new System.Action<Device>(attach_Device), new System.Action<Device>(detach_Device));
        }

        /// <summary>
        /// The database assigns this on insert, so a new plug-in reads 0 until SubmitChanges.
        /// </summary>
        [Column(Storage = "_ID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID
        {
            get { return _ID; }
            set
            {
                // Writing an equal value raises no events, so the tracker does not mark the row as
                // changed.
                if (_ID != value)
                {
                    SendPropertyChanging();
                    _ID = value;
                    SendPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// Required, at most 255 characters.
        /// </summary>
        [Column(Storage = "_Name", DbType = "NVarChar(255) NOT NULL", CanBeNull = false)]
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

        [Association(Name = "Plugin_Device", Storage = "_Device", ThisKey = "ID", OtherKey = "PluginID")]
        public EntitySet<Device> Device
        {
            get { return _Device; }
            // Assign replaces the contents, running detach for removed items and attach for added
            // ones.
            set { _Device.Assign(value); }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            // Does nothing when there are no subscribers; handlers run synchronously on the
            // caller's thread.
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Adding a device to Device makes this plug-in its owner.
        /// </summary>
        private void attach_Device(Device entity)
        {
            SendPropertyChanging();
            entity.Plugin = this;
        }

        private void detach_Device(Device entity)
        {
            // Removing a device from Device clears its Plugin reference.
            SendPropertyChanging();
            entity.Plugin = null;
        }
    }
}
