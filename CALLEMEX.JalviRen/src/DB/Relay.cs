/*
 * Maps a relay board row for LINQ to SQL: its generated ID, its port name and the set of its
 * RelayOutput rows. Each setter raises PropertyChanging before writing and PropertyChanged after,
 * so a DataContext that tracks the entity records its old state. The RelayOutput set's attach and
 * detach callbacks keep each output's Relay reference in step as outputs are added to or removed
 * from the set.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    /// <summary>
    /// A relay board on a serial port, with the state each of its outputs takes at start-up.
    /// Not the static CALLEMEX.JalviRen.IO.Relay, which drives the board.
    /// </summary>
    [Table]
    public class Relay : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance with an empty property name, because the change tracker only needs
        /// to know that the entity is about to change, not which property.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _ID;
        private string _PortName;
        private EntitySet<RelayOutput> _RelayOutput;

        public Relay()
        {
            _RelayOutput = new EntitySet<RelayOutput>(new System.Action<RelayOutput>(attach_RelayOutput), new System.Action<RelayOutput>(detach_RelayOutput));
        }

        /// <summary>
        /// The database assigns this on insert, so a new relay reads 0 until SubmitChanges.
        /// </summary>
        [Column(Storage = "_ID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID
        {
            get { return _ID; }
            set
            {
                // Writing an equal value raises no events, so the entity is not marked as changed.
                if (_ID != value)
                {
                    SendPropertyChanging();
                    _ID = value;
                    SendPropertyChanged("ID");
                }
            }
        }

        [Column(Storage = "_PortName", DbType = "NVarChar(64) NOT NULL", CanBeNull = false)]
        public string PortName
        {
            get { return _PortName; }
            set
            {
                if (_PortName != value)
                {
                    SendPropertyChanging();
                    _PortName = value;
                    SendPropertyChanged("PortName");
                }
            }
        }

        [Association(Name = "Relay_RelayOutput", Storage = "_RelayOutput", ThisKey = "ID", OtherKey = "RelayID")]
        public EntitySet<RelayOutput> RelayOutput
        {
            get { return _RelayOutput; }
            // Assign fills the existing set rather than replacing the field, so the attach and
            // detach callbacks from the constructor stay in place.
            set { _RelayOutput.Assign(value); }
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
        /// Called by the EntitySet when an output is added to RelayOutput; pointing the output back
        /// at this relay keeps both ends of the association in agreement.
        /// </summary>
        private void attach_RelayOutput(RelayOutput entity)
        {
            SendPropertyChanging();
            entity.Relay = this;
        }

        private void detach_RelayOutput(RelayOutput entity)
        {
            SendPropertyChanging();
            entity.Relay = null;
        }
    }
}
