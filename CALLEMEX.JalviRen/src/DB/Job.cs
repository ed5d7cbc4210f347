/*
 * Maps a Job row for LINQ to SQL; a job owns its nodes and sensor groups and can copy another
 * job's setup into itself. Import fills the columns from an Analytics job record. Paste copies
 * sensor groups, nodes, sensors, alarms and alarm targets from a source job into a destination
 * job. It reuses children that already match by PhyID, Input, AlarmID or TargetID and queues new
 * ones with InsertOnSubmit, so nothing is written until the data context submits. The columns
 * follow the same change-notification pattern as the other entities. The static JobModified event
 * lets other code announce a changed job through InvokeJobModified.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;

namespace CALLEMEX.JalviRen.DB {
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class Job : INotifyPropertyChanging, INotifyPropertyChanged {
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _ID;
		private System.Nullable<int> _AnalyticsID;
		private string _Name;
		private System.DateTime _Created;
		private System.DateTime _Modified;
		private string _Address;
		private string _ContactPerson;
		private string _ContactPhone;
		private bool _Archived;
		private EntitySet<Node> _Node;
		private EntitySet<SensorGroup> _SensorGroup;

		/// <summary>
		/// The event is static, so every handler hears about every job. InvokeJobModified copies
		/// the delegate to a local before its null test, so a handler removed between the test and
		/// the call cannot leave a null delegate to invoke.
		/// </summary>
		public static event Action<Job> JobModified;

		internal static void InvokeJobModified(Job job)
		{
			var jobModified = JobModified;
			if (jobModified != null)
				jobModified(job);
		}

		#region Columns Definition

		/// <summary>
		/// Not a mapped column. Returns Name, adding " (Active)" when this job's ID equals the
		/// application's active job ID; for example, a job named "North" with the active ID gives
		/// "North (Active)".
		/// </summary>
		public string SelectionDisplay
		{
			get
			{
				string display = Name;
				if (Data.AppSettings.ActiveJobID == ID)
					display += " (Active)";
				return display;
			}
		}
		#endregion

		/// <summary>
		/// Copies every mapped column except ID from the Analytics job, going through the setters
		/// so each change is tracked. The Analytics JobID is kept in AnalyticsID to link the two
		/// records.
		/// </summary>
		internal void Import(CALLEMEX.Analytics.Job analyticsJob)
		{
			AnalyticsID = analyticsJob.JobID;
			Address = analyticsJob.Address;
			ContactPerson = analyticsJob.ContactPerson;
			ContactPhone = analyticsJob.ContactPhone;
			Archived = analyticsJob.Archived;
			Name = analyticsJob.Name;
			Created = analyticsJob.Created;
			Modified = analyticsJob.Modified;
		}

		/// <summary>
		/// Copies the parts of the source job selected by options into destJob. modifiedNodes,
		/// newSensors and modifiedSensors may each be null; when given, they collect what was
		/// changed or created. All inserts are only queued in db.
		/// </summary>
		internal static void Paste(Job destJob, JalvirenDataContext db, int sourceJobID, Data.JobImportOptions options, List<Node> modifiedNodes, List<Sensor> newSensors, List<Sensor> modifiedSensors)
		{
			// None has no flags set, so there is nothing to copy.
			if (options == Data.JobImportOptions.None)
				return;

			// Maps a source GroupID to the new group made for it, so copied sensor-group relations
			// can point at the new groups.
			var sensorGroupMap = new Dictionary<int, SensorGroup>();
			// Maps a source PhyID, then a sensor Input, to the destination sensor. Entries are
			// kept only for temperature sensors and for sensors that refer to one, so TempSensor
			// links can be rebuilt in a second pass.
			var inverseSensorMap = new Dictionary<int, Dictionary<byte, Sensor>>();

			// Each option is a bit flag tested on its own. For example, NodesSensors |
			// SensorAlarms copies nodes, sensors and alarms but neither groups nor alarm targets.
			bool pasteNodesSensors = (options & Data.JobImportOptions.NodesSensors) == Data.JobImportOptions.NodesSensors;
			bool pasteSensorGroups = (options & Data.JobImportOptions.SensorGroups) == Data.JobImportOptions.SensorGroups;
			bool pasteSensorAlarms = (options & Data.JobImportOptions.SensorAlarms) == Data.JobImportOptions.SensorAlarms;
			bool pasteSensorAlarmTargets = (options & Data.JobImportOptions.SensorAlarmTargets) == Data.JobImportOptions.SensorAlarmTargets;

			// Groups are always created new and never matched against groups destJob already has.
			// They are made first so sensorGroupMap is complete before any sensor relations are
			// copied.
			if (pasteSensorGroups)
			{
				foreach (var group in db.SensorGroup.Where(sg => sg.JobID == sourceJobID))
				{
					var destGroup = new SensorGroup
					{
						GroupName = group.GroupName
					};
					destGroup.Created = destGroup.Modified = DateTime.UtcNow;

					// Adding the group to destJob.SensorGroup sets its Job through
					// attach_SensorGroup; InsertOnSubmit queues the row itself.
					destJob.SensorGroup.Add(destGroup);
					db.SensorGroup.InsertOnSubmit(destGroup);
					sensorGroupMap.Add(group.GroupID, destGroup);
				}
			}

			if (pasteNodesSensors)
			{
				// Source nodes with PhyID 0 are skipped. The rest are matched to destJob's nodes
				// by PhyID, so an existing node is updated in place instead of duplicated.
				foreach (var copyNode in db.Node.Where(n => n.JobID == sourceJobID && n.PhyID != 0))
				{
					// SingleOrDefault throws if destJob holds two nodes with the same PhyID, so
					// PhyID must be unique within a job.
					var node = destJob.Node.SingleOrDefault(n => n.PhyID == copyNode.PhyID);
					if (node == null)
					{
						node = new Node { PhyID = copyNode.PhyID };
						destJob.Node.Add(node);
						node.Modified = node.Created = DateTime.UtcNow;
						db.Node.InsertOnSubmit(node);
					}
					else
					{
						node.Modified = DateTime.UtcNow;
						// Only nodes that already existed are reported; new nodes are not added to
						// any list.
						if (modifiedNodes != null)
							modifiedNodes.Add(node);
					}

					// Copied on both paths. DeviceID and the version columns of the destination
					// node are left as they were.
					node.Name = copyNode.Name;
					node.Hidden = copyNode.Hidden;
					node.Timer = copyNode.Timer;

					foreach (var copySensor in copyNode.Sensor)
					{
						// Sensors are matched by Input within the node, the same way nodes are
						// matched by PhyID.
						var sensor = node.Sensor.SingleOrDefault(s => s.Input == copySensor.Input);
						if (sensor == null)
						{
							sensor = new Sensor { Input = copySensor.Input };
							node.Sensor.Add(sensor);
							sensor.Created = DateTime.UtcNow;
							db.Sensor.InsertOnSubmit(sensor);
							if (newSensors != null)
								newSensors.Add(sensor);
						}
						else if (modifiedSensors != null)
						{
							modifiedSensors.Add(sensor);
						}

						// the sensor ids refered to inside the copy job are not the ids we want.
						// TempSensorID is a special case as it refers to another sensor within the same job
						// these references need to be reconstructed. 
						if (copySensor.SensorTypeSensorType.IsTemperature || copySensor.TempSensorID != null)
						{
							Dictionary<byte, Sensor> tmpMap = null;
							if (!inverseSensorMap.TryGetValue(copyNode.PhyID, out tmpMap))
							{
								tmpMap = new Dictionary<byte, Sensor>();
								inverseSensorMap.Add(copyNode.PhyID, tmpMap);
							}
							// The value stored is the destination sensor found or created above,
							// not the source sensor.
							tmpMap.Add(copySensor.Input, sensor);
						}

						// These fields are copied on both the new and the matched path. TempSensor
						// is deliberately left for the second pass.
						sensor.Name = copySensor.Name;
						sensor.State = copySensor.State;
						sensor.SensorType = copySensor.SensorType;
						sensor.Offset = copySensor.Offset;
						sensor.PollingFreq = copySensor.PollingFreq;
						sensor.WoodTypeID = copySensor.WoodTypeID;
						sensor.Comments = copySensor.Comments;
						sensor.Modified = DateTime.UtcNow;;
						sensor.Custom1 = copySensor.Custom1;
						sensor.Custom2 = copySensor.Custom2;
						sensor.Custom3 = copySensor.Custom3;

						if (pasteSensorGroups)
						{
							// Relations are always added, never matched. The lookup relies on each
							// relation's group belonging to the source job, which sensorGroupMap
							// was filled from above.
							foreach (var sgr in copySensor.SensorGroupRel)
							{
								var relation = new SensorGroupRel();
								sensor.SensorGroupRel.Add(relation);
								sensorGroupMap[sgr.SensorGroupID].SensorGroupRel.Add(relation);
								db.SensorGroupRel.InsertOnSubmit(relation);
							}
						}

						// Alarms are matched by AlarmID, so an alarm already on the sensor is kept
						// and only missing ones are added.
						if (pasteSensorAlarms)
						{
							foreach (var copySensorAlarm in copySensor.SensorAlarm)
							{
								var sensorAlarm = sensor.SensorAlarm.SingleOrDefault(sa => sa.AlarmID == copySensorAlarm.AlarmID);
								if (sensorAlarm == null)
								{
									sensorAlarm = new SensorAlarm();
									sensor.SensorAlarm.Add(sensorAlarm);

									sensorAlarm.AlarmID = copySensorAlarm.AlarmID;
									db.SensorAlarm.InsertOnSubmit(sensorAlarm);
								}

								// Only missing targets are added, matched by TargetID. This block
								// sits inside the alarm copy, so targets are never pasted without
								// SensorAlarms.
								if (pasteSensorAlarmTargets)
								{
									foreach (var copySensorAlarmTarget in copySensorAlarm.SensorAlarmTarget)
									{
										var sensorAlarmTarget = sensorAlarm.SensorAlarmTarget.SingleOrDefault(sat => sat.TargetID == copySensorAlarmTarget.TargetID);
										if (sensorAlarmTarget == null)
										{
											sensorAlarmTarget = new SensorAlarmTarget();
											sensorAlarm.SensorAlarmTarget.Add(sensorAlarmTarget);

											sensorAlarmTarget.TargetID = copySensorAlarmTarget.TargetID;
											db.SensorAlarmTarget.InsertOnSubmit(sensorAlarmTarget);
										}
									}
								}
							}
						}
					}
				}

				// the sensor object references need to be set after we're sure all the new
				// sensors are added / found
				foreach (var copySensor in db.Sensor.Where(s => s.Node.JobID == sourceJobID && s.TempSensorID != null && s.Node.PhyID != 0 && s.TempSensor.Node.PhyID != 0))
				{
					// Both lookups index inverseSensorMap directly and throw KeyNotFoundException
					// if either sensor was not recorded in the first pass.
					var copyTempSensor = copySensor.TempSensor;
					var sensor = inverseSensorMap[copySensor.Node.PhyID][copySensor.Input];
					var tempSensor = inverseSensorMap[copyTempSensor.Node.PhyID][copyTempSensor.Input];

					// A sensor that gains a TempSensor link is reported as modified only once, and
					// not at all if it is already listed as new.
					if (modifiedSensors != null && !modifiedSensors.Contains(sensor) && (newSensors == null || !newSensors.Contains(sensor)))
						modifiedSensors.Add(sensor);

					sensor.TempSensor = tempSensor;
				}
			}
		}

		public Job()
		{
			// The callbacks keep each child's Job reference in step with these sets.
			this._Node = new EntitySet<Node>(new Action<Node>(this.attach_Node), new Action<Node>(this.detach_Node));
			this._SensorGroup = new EntitySet<SensorGroup>(new Action<SensorGroup>(this.attach_SensorGroup), new Action<SensorGroup>(this.detach_SensorGroup));
		}

		#region Columns
		/// <summary>
		/// Unlike Node and Device, this key is not generated by the database, so ID must be set
		/// before a job is inserted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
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
		/// Up to 1023 characters, whereas Node.Name allows only 55.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(1023)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address", DbType="NVarChar(255)")]
		public string Address
		{
			get
			{
				return this._Address;
			}
			set
			{
				if ((this._Address != value))
				{
					this.SendPropertyChanging();
					this._Address = value;
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPerson", DbType="NVarChar(255)")]
		public string ContactPerson
		{
			get
			{
				return this._ContactPerson;
			}
			set
			{
				if ((this._ContactPerson != value))
				{
					this.SendPropertyChanging();
					this._ContactPerson = value;
					this.SendPropertyChanged("ContactPerson");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPhone", DbType="NVarChar(255)")]
		public string ContactPhone
		{
			get
			{
				return this._ContactPhone;
			}
			set
			{
				if ((this._ContactPhone != value))
				{
					this.SendPropertyChanging();
					this._ContactPhone = value;
					this.SendPropertyChanged("ContactPhone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Archived", DbType="Bit NOT NULL")]
		public bool Archived
		{
			get
			{
				return this._Archived;
			}
			set
			{
				if ((this._Archived != value))
				{
					this.SendPropertyChanging();
					this._Archived = value;
					this.SendPropertyChanged("Archived");
				}
			}
		}
		#endregion

		#region Children

		/// <summary>
		/// Nodes whose JobID equals this ID.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Job_Node", Storage="_Node", ThisKey="ID", OtherKey="JobID")]
		public EntitySet<Node> Node
		{
			get
			{
				return this._Node;
			}
			set
			{
				this._Node.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Job_SensorGroup", Storage="_SensorGroup", ThisKey="ID", OtherKey="JobID")]
		public EntitySet<SensorGroup> SensorGroup
		{
			get
			{
				return this._SensorGroup;
			}
			set
			{
				this._SensorGroup.Assign(value);
			}
		}
		#endregion

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Always raised with the shared empty-name args before a change is stored.
		/// </summary>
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

		private void attach_Node(Node entity)
		{
			this.SendPropertyChanging();
			entity.Job = this;
		}
		
		/// <summary>
		/// Node.Job is mapped with DeleteOnNull, so clearing it here marks a removed node for
		/// deletion at the next submit rather than leaving it without a job.
		/// </summary>
		private void detach_Node(Node entity)
		{
			this.SendPropertyChanging();
			entity.Job = null;
		}
		
		/// <summary>
		/// Same pairing for sensor groups: a group's Job is set when it joins SensorGroup and
		/// cleared when it leaves.
		/// </summary>
		private void attach_SensorGroup(SensorGroup entity)
		{
			this.SendPropertyChanging();
			entity.Job = this;
		}
		
		private void detach_SensorGroup(SensorGroup entity)
		{
			this.SendPropertyChanging();
			entity.Job = null;
		}
	}
}
