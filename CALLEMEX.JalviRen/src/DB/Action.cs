/*
 * Maps one row of the Action table for LINQ to SQL: an identity key, a required name, free-text
 * settings, and the set of TargetAction rows that point back to it through ActionID. Each setter
 * raises PropertyChanging before and PropertyChanged after a real change, which lets the
 * DataContext track edits. The attach and detach callbacks keep each TargetAction's Action
 * reference in step with this set.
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
	public class Action : INotifyPropertyChanging, INotifyPropertyChanged
	{	
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// raise, because that event carries no name here, so no new object is made per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _ID;

		private string _Name;

		private string _Settings;

		private EntitySet<TargetAction> _TargetAction;

		public Action()
		{
			// System.Action is written out because this class, named Action, hides the delegate
			// type inside the namespace. Adding a TargetAction to the set runs
			// attach_TargetAction, and removing one runs detach_TargetAction.
			this._TargetAction = new EntitySet<TargetAction>(new System.Action<TargetAction>(this.attach_TargetAction), new System.Action<TargetAction>(this.detach_TargetAction));
		}

		[Column(Storage="_ID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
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

		[Column(Storage="_Name", DbType="NVarChar(255) NOT NULL", CanBeNull=false)]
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

        /// <summary>
        /// The NText settings column is left out of the update concurrency check, so its stored
        /// value is not compared when the row is saved.
        /// </summary>
        [Column(Storage = "_Settings", DbType = "NText", UpdateCheck = UpdateCheck.Never)]
        public string Settings
        {
            get
            {
                return this._Settings;
            }
            set
            {
                if ((this._Settings != value))
                {
                    this.SendPropertyChanging();
                    this._Settings = value;
                    this.SendPropertyChanged("Settings");
                }
            }
        }
        [Association(Name = "Action_TargetAction", Storage = "_TargetAction", ThisKey = "ID", OtherKey = "ActionID")]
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

		private void attach_TargetAction(TargetAction entity)
		{
			this.SendPropertyChanging();
			entity.Action = this;
		}

		private void detach_TargetAction(TargetAction entity)
		{
			this.SendPropertyChanging();
			entity.Action = null;
		}
	}
}
