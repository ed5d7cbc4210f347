/*
 * Maps one database row through LINQ to SQL: a generated identity key, an optional analytics id, a
 * required sensor-alarm foreign key, on and off timestamps and a manual-clear flag. Every setter
 * does nothing if the value is unchanged. Otherwise it raises PropertyChanging before the write
 * and PropertyChanged after it, which lets change tracking record the edit. The SensorAlarm
 * property keeps both sides of the link in step and copies the key. The static EventDeleted event
 * is raised only through InvokeEventDeleted.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;

namespace CALLEMEX.JalviRen.DB {
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class Event : INotifyPropertyChanging, INotifyPropertyChanged {
		/// <summary>
		/// One shared argument with an empty property name is reused for every changing
		/// notification, so no object is allocated per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _ID;
		private System.Nullable<int> _AnalyticsID;
		private int _SensorAlarmID;
		private System.DateTime _OnDate;
		private System.Nullable<System.DateTime> _OffDate;
		private bool _ManualClear;
		private EntityRef<SensorAlarm> _SensorAlarm;

		public static event Action<Event> EventDeleted;

		/// <summary>
		/// The handler list is copied to a local first, so a listener that unsubscribes after the
		/// null check cannot cause a null call.
		/// </summary>
		internal static void InvokeEventDeleted(Event deletedEvent)
		{
			var @event = EventDeleted;
			if (@event != null)
				@event(deletedEvent);
		}

 		#region Columns Definition
		public DateTime OnDateLocal
		{
			// ToLocalTime treats a value of unspecified kind as UTC, so the stored value is read
			// as UTC here.
			get { return OnDate.ToLocalTime(); }
		}

		public DateTime? OffDateLocal
		{
			// A null OffDate stays null instead of being converted.
			get { return OffDate.HasValue ? OffDate.Value.ToLocalTime() : (DateTime?)null; }
		}
		#endregion
		
		public Event()
		{
			this._SensorAlarm = default(EntityRef<SensorAlarm>);
		}

		#region Columns
		/// <summary>
		/// The database generates the key, and AutoSync reads it back into the object after insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnalyticsID", DbType="Int")]
		public System.Nullable<int> AnalyticsID
		{
			get
			{
				return this._AnalyticsID;
			}
			set
			{
				if ((this._AnalyticsID != value))
				{
					this.SendPropertyChanging();
					this._AnalyticsID = value;
					this.SendPropertyChanged("AnalyticsID");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SensorAlarmID", DbType="Int NOT NULL")]
		public int SensorAlarmID
		{
			get
			{
				return this._SensorAlarmID;
			}
			set
			{
				if ((this._SensorAlarmID != value))
				{
					// Once the alarm reference has been loaded or assigned, the raw key is locked,
					// so changes must go through SensorAlarm.
					if (this._SensorAlarm.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SensorAlarmID = value;
					this.SendPropertyChanged("SensorAlarmID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnDate", DbType="DateTime NOT NULL")]
		public System.DateTime OnDate
		{
			get
			{
				return this._OnDate;
			}
			set
			{
				if ((this._OnDate != value))
				{
					this.SendPropertyChanging();
					this._OnDate = value;
					this.SendPropertyChanged("OnDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OffDate", DbType="DateTime")]
		public System.Nullable<System.DateTime> OffDate
		{
			get
			{
				return this._OffDate;
			}
			set
			{
				if ((this._OffDate != value))
				{
					this.SendPropertyChanging();
					this._OffDate = value;
					this.SendPropertyChanged("OffDate");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ManualClear", DbType="Bit NOT NULL")]
		public bool ManualClear
		{
			get
			{
				return this._ManualClear;
			}
			set
			{
				if ((this._ManualClear != value))
				{
					this.SendPropertyChanging();
					this._ManualClear = value;
					this.SendPropertyChanged("ManualClear");
				}
			}
		}
		#endregion

		#region Children
		/// <summary>
		/// DeleteOnNull means that setting this to null marks the row for deletion rather than
		/// orphaning it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SensorAlarm_Event", Storage="_SensorAlarm", ThisKey="SensorAlarmID", OtherKey="ID", IsForeignKey=true, DeleteOnNull=true)]
		public SensorAlarm SensorAlarm
		{
			get
			{
				return this._SensorAlarm.Entity;
			}
			set
			{
				SensorAlarm previousValue = this._SensorAlarm.Entity;
				// The second test forces the first assignment, even of null, so that an unloaded
				// reference becomes assigned.
				if (((previousValue != value) 
							|| (this._SensorAlarm.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SensorAlarm.Entity = null;
						previousValue.Event.Remove(this);
					}
					this._SensorAlarm.Entity = value;
					if ((value != null))
					{
						value.Event.Add(this);
						// The key follows the new alarm: an alarm with ID 7 sets SensorAlarmID to
						// 7.
						this._SensorAlarmID = value.ID;
					}
					else
					{
						// Clearing the link resets the key to 0.
						this._SensorAlarmID = default(int);
					}
					this.SendPropertyChanged("SensorAlarm");
				}
			}
		}
		#endregion

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing notification, each changed notification gets fresh arguments that
		/// carry the property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
