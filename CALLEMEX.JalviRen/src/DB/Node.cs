/*
 * Maps a Node row for LINQ to SQL: a node belongs to one job, may be linked to one device, and
 * owns its sensors. Each column setter skips equal values and raises PropertyChanging and then
 * PropertyChanged. The JobID and DeviceID setters throw once their reference is loaded or
 * assigned, so those keys change through Job and Device. Those two setters move the node between
 * the parents' Node sets and copy the parent's ID into the key field. Static NodeUpdated and
 * NodeDeleted events let other code announce changes through the Invoke methods, and Import fills
 * a node from an Analytics record.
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
	public class Node : INotifyPropertyChanging, INotifyPropertyChanged {
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _ID;
		private System.Nullable<int> _AnalyticsID;
		private int _JobID;
		private int _PhyID;
		private string _Name;
		private System.Nullable<int> _HardwareVersion;
		private System.Nullable<int> _FirmwareVersion;
		private System.Nullable<int> _BootloaderVersion;
		private System.Nullable<int> _DeviceID;
		private System.Nullable<long> _Timer;
		private bool _Hidden;
		private System.DateTime _Created;
		private System.DateTime _Modified;
		private EntitySet<Sensor> _Sensor;
		private EntityRef<Device> _Device;
		private EntityRef<Job> _Job;

		/// <summary>
		/// These events are static and shared by all nodes. The Invoke methods copy the delegate to
		/// a local before testing it for null.
		/// </summary>
		public static event Action<Node> NodeUpdated;
		public static event Action<Node> NodeDeleted;

		internal static void InvokeNodeUpdate(Node updatedNode)
		{
			var nodeUpdated = NodeUpdated;
			if (nodeUpdated != null)
				nodeUpdated(updatedNode);
		}

		internal static void InvokeNodeDeleted(Node deletedNode)
		{
			var nodeDeleted = NodeDeleted;
			if (nodeDeleted != null)
				nodeDeleted(deletedNode);
		}

		/// <summary>
		/// Shows PhyID in brackets before the name; for example, PhyID 12 with name "Kiln" gives
		/// "[12] Kiln", and a null name gives "[12] ".
		/// </summary>
		public override string ToString()
		{
			return string.Format("[{0}] {1}", PhyID, Name);
		}

		/// <summary>
		/// Copies the Analytics node's fields through the setters, casting PhyID to int. Job,
		/// device, timer and the hidden flag are untouched, so the caller still has to attach the
		/// node to a job.
		/// </summary>
		internal void Import(CALLEMEX.Analytics.Node node)
		{
			AnalyticsID = node.NodeID;
			PhyID = (int)node.PhyID;
			Name = node.Name;
			Modified = node.Modified;
			Created = node.Created;
		}

		public Node()
		{
			this._Sensor = new EntitySet<Sensor>(new Action<Sensor>(this.attach_Sensor), new Action<Sensor>(this.detach_Sensor));
			this._Device = default(EntityRef<Device>);
			this._Job = default(EntityRef<Job>);
		}

		#region Columns
		/// <summary>
		/// Generated by the database, so a new node reads 0 until it is inserted.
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
		
		/// <summary>
		/// Every node needs a job. Once Job is loaded or assigned, setting a different value here
		/// throws ForeignKeyReferenceAlreadyHasValueException, so assign Job instead.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobID", DbType="Int NOT NULL")]
		public int JobID
		{
			get
			{
				return this._JobID;
			}
			set
			{
				if ((this._JobID != value))
				{
					if (this._Job.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._JobID = value;
					this.SendPropertyChanged("JobID");
				}
			}
		}

		/// <summary>
		/// Job.Paste uses this value to find the same node in another job.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PhyID", DbType="Int NOT NULL")]
		public int PhyID
		{
			get
			{
				return this._PhyID;
			}
			set
			{
				if ((this._PhyID != value))
				{
					this.SendPropertyChanging();
					this._PhyID = value;
					this.SendPropertyChanged("PhyID");
				}
			}
		}
		
		/// <summary>
		/// The column holds at most 55 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(55)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HardwareVersion", DbType="Int")]
		public System.Nullable<int> HardwareVersion
		{
			get
			{
				return this._HardwareVersion;
			}
			set
			{
				if ((this._HardwareVersion != value))
				{
					this.SendPropertyChanging();
					this._HardwareVersion = value;
					this.SendPropertyChanged("HardwareVersion");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FirmwareVersion", DbType="Int")]
		public System.Nullable<int> FirmwareVersion
		{
			get
			{
				return this._FirmwareVersion;
			}
			set
			{
				if ((this._FirmwareVersion != value))
				{
					this.SendPropertyChanging();
					this._FirmwareVersion = value;
					this.SendPropertyChanged("FirmwareVersion");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BootloaderVersion", DbType="Int")]
		public System.Nullable<int> BootloaderVersion
		{
			get
			{
				return this._BootloaderVersion;
			}
			set
			{
				if ((this._BootloaderVersion != value))
				{
					this.SendPropertyChanging();
					this._BootloaderVersion = value;
					this.SendPropertyChanged("BootloaderVersion");
				}
			}
		}
		
		/// <summary>
		/// Nullable, unlike JobID, because a node need not be linked to a device. It follows the
		/// same throw-once-assigned rule as JobID.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeviceID", DbType="Int")]
		public System.Nullable<int> DeviceID
		{
			get
			{
				return this._DeviceID;
			}
			set
			{
				if ((this._DeviceID != value))
				{
					if (this._Device.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DeviceID = value;
					this.SendPropertyChanged("DeviceID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Timer", DbType="BigInt")]
		public System.Nullable<long> Timer
		{
			get
			{
				return this._Timer;
			}
			set
			{
				if ((this._Timer != value))
				{
					this.SendPropertyChanging();
					this._Timer = value;
					this.SendPropertyChanged("Timer");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Hidden", DbType="Bit NOT NULL")]
		public bool Hidden
		{
			get
			{
				return this._Hidden;
			}
			set
			{
				if ((this._Hidden != value))
				{
					this.SendPropertyChanging();
					this._Hidden = value;
					this.SendPropertyChanged("Hidden");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL")]
		public System.DateTime Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Modified", DbType="DateTime NOT NULL")]
		public System.DateTime Modified
		{
			get
			{
				return this._Modified;
			}
			set
			{
				if ((this._Modified != value))
				{
					this.SendPropertyChanging();
					this._Modified = value;
					this.SendPropertyChanged("Modified");
				}
			}
		}
		#endregion

		#region Children

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Node_Sensor", Storage="_Sensor", ThisKey="ID", OtherKey="NodeID")]
		public EntitySet<Sensor> Sensor
		{
			get
			{
				return this._Sensor;
			}
			set
			{
				this._Sensor.Assign(value);
			}
		}
		
		/// <summary>
		/// Setting this moves the node between the old and new device's Node sets and copies
		/// Device.ID into _DeviceID, or null when cleared.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Device_Node", Storage="_Device", ThisKey="DeviceID", OtherKey="ID", IsForeignKey=true)]
		public Device Device
		{
			get
			{
				return this._Device.Entity;
			}
			set
			{
				Device previousValue = this._Device.Entity;
				if (((previousValue != value) 
							|| (this._Device.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before Remove because the old device's detach_Node sets Device
						// to null again. With the reference already null and assigned, that nested
						// call does nothing.
						this._Device.Entity = null;
						previousValue.Node.Remove(this);
					}
					// Stored before Add because Device.Node.Add calls attach_Node, which sets this
					// Device again. That nested call then sees an equal, assigned value and
					// returns.
					this._Device.Entity = value;
					if ((value != null))
					{
						value.Node.Add(this);
						// Copied now, so a device not yet inserted gives 0.
						this._DeviceID = value.ID;
					}
					else
					{
						this._DeviceID = default(Nullable<int>);
					}
					this.SendPropertyChanged("Device");
				}
			}
		}
		
		/// <summary>
		/// DeleteOnNull: setting Job to null, including by removing the node from Job.Node, marks
		/// the node for deletion at the next submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Job_Node", Storage="_Job", ThisKey="JobID", OtherKey="ID", IsForeignKey=true, DeleteOnNull=true)]
		public Job Job
		{
			get
			{
				return this._Job.Entity;
			}
			set
			{
				Job previousValue = this._Job.Entity;
				if (((previousValue != value) 
							|| (this._Job.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Job.Entity = null;
						previousValue.Node.Remove(this);
					}
					this._Job.Entity = value;
					if ((value != null))
					{
						value.Node.Add(this);
						this._JobID = value.ID;
					}
					else
					{
						// With no job, the key falls back to 0.
						this._JobID = default(int);
					}
					this.SendPropertyChanged("Job");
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
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Adding a sensor to Sensor points that sensor back at this node; removing one sets its
		/// Node to null.
		/// </summary>
		private void attach_Sensor(Sensor entity)
		{
			this.SendPropertyChanging();
			entity.Node = this;
		}
		
		private void detach_Sensor(Sensor entity)
		{
			this.SendPropertyChanging();
			entity.Node = null;
		}
	}
}
