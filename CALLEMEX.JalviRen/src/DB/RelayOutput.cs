/*
 * Maps a RelayOutput row, keyed by the pair of RelayID and OutputNumber, with a stored
 * initial-state byte that InitialInput exposes as a relay input enum. The Relay reference and the
 * RelayID key are kept consistent. Setting Relay updates RelayID and the relay's RelayOutput set,
 * while setting RelayID directly is refused once the relay reference has been loaded or assigned.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;
using System.IO.Ports;

namespace CALLEMEX.JalviRen.DB
{
	[Table]
	public class RelayOutput : INotifyPropertyChanging, INotifyPropertyChanged
	{	
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _RelayID;

		private int _OutputNumber;

		private byte _InitialState;

		private EntityRef<Relay> _Relay;

		public RelayOutput()
		{
			this._Relay = default(EntityRef<Relay>);
		}

		[Column(Storage="_RelayID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int RelayID
		{
			get
			{
				return this._RelayID;
			}
			set
			{
				if ((this._RelayID != value))
				{
					// If the key changed under an already known Relay, the two would disagree, so
					// the change has to go through the Relay property instead.
					if (this._Relay.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RelayID = value;
					this.SendPropertyChanged("RelayID");
				}
			}
		}
		
		[Column(Storage="_OutputNumber", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int OutputNumber
		{
			get
			{
				return this._OutputNumber;
			}
			set
			{
				if ((this._OutputNumber != value))
				{
					this.SendPropertyChanging();
					this._OutputNumber = value;
					this.SendPropertyChanged("OutputNumber");
				}
			}
		}
		
		[Column(Storage="_InitialState", DbType="TinyInt NOT NULL")]
		public byte InitialState
		{
			get
			{
				return this._InitialState;
			}
			set
			{
				if ((this._InitialState != value))
				{
					this.SendPropertyChanging();
					this._InitialState = value;
					this.SendPropertyChanged("InitialState");
				}
			}
		}
		
		/// <summary>
		/// DeleteOnNull means that setting Relay to null marks this row for deletion on the next
		/// SubmitChanges.
		/// </summary>
		[Association(Name="Relay_RelayOutput", Storage="_Relay", ThisKey="RelayID", OtherKey="ID", IsForeignKey=true, DeleteOnNull=true)]
		public Relay Relay
		{
			get
			{
				return this._Relay.Entity;
			}
			set
			{
				Relay previousValue = this._Relay.Entity;
				// The second test lets the first assignment through even when it equals the
				// current unloaded value, so assigning null to a fresh object still marks the
				// reference as assigned.
				if (((previousValue != value) 
							|| (this._Relay.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old relay's set is updated. Any
						// nested assignment of null made during that removal then finds no change
						// and does nothing.
						this._Relay.Entity = null;
						previousValue.RelayOutput.Remove(this);
					}
					this._Relay.Entity = value;
					if ((value != null))
					{
						value.RelayOutput.Add(this);
						this._RelayID = value.ID;
					}
					else
					{
						this._RelayID = default(int);
					}
					this.SendPropertyChanged("Relay");
				}
			}
		}
        /// <summary>
        /// The byte is cast straight to the enum and back, so a stored value with no matching
        /// member still comes through as that number.
        /// </summary>
        public CALLEMEX.JalviRen.IO.Relay.Input InitialInput
        {
            get
            {
                return (CALLEMEX.JalviRen.IO.Relay.Input)InitialState;
            }
            set
            {
                InitialState = (byte)value;
            }
        }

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
	}
}
