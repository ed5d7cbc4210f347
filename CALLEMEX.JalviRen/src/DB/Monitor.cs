/*
 * Maps the Monitor table for LINQ to SQL, one row per monitor plug-in holding its settings text.
 * Both setters skip equal values and raise PropertyChanging before a change and PropertyChanged
 * after it, so only real edits are tracked. This entity has no links to other tables.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    /// <summary>
    /// Settings XML of one monitor plug-in, keyed by the 16 bytes of the plug-in's Guid.
    /// </summary>
    [Table]
    public class Monitor : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private Binary _ID;
        private string _Settings;

        public Monitor()
        {
        }

        /// <summary>
        /// The key is set by the caller, not generated, and cannot be null. Binary's != compares
        /// contents, so assigning an equal copy of the same bytes raises no events.
        /// </summary>
        [Column(Storage = "_ID", DbType = "VarBinary(16) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public Binary ID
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
