/*
 * Defines the LINQ to SQL context for the application's database, with one typed table accessor
 * per mapped entity class. Every constructor passes a connection and a mapping source to
 * DataContext. Callers that don't supply a mapping use one attribute-based source shared by all
 * instances. Queries, change tracking and SubmitChanges all go through an instance of this class,
 * as SensorData.Reconvert does inside a using block.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;

namespace CALLEMEX.JalviRen.DB
{
    [Database(Name="Database")]
	public class JalvirenDataContext : System.Data.Linq.DataContext
	{
        /// <summary>
        /// Static, so the mapping model read from the entity attributes is built once and reused by
        /// every context, and no new context has to scan the attributes again.
        /// </summary>
        private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		/// <summary>
		/// Takes a connection string or database file path and uses the shared mapping source.
		/// </summary>
		public JalvirenDataContext(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// Wraps an existing connection instead of opening one from a string, and uses the shared
		/// mapping source.
		/// </summary>
		public JalvirenDataContext(IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}

        /// <summary>
        /// These overloads let a caller pass its own mapping source, which replaces the shared
        /// static one for that instance.
        /// </summary>
        public JalvirenDataContext(string connection, MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

        public JalvirenDataContext(IDbConnection connection, MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

		/// <summary>
		/// GetTable returns the table for the entity type. Queries built on it run when they are
		/// enumerated, and inserts or deletes made on it are sent by SubmitChanges.
		/// </summary>
		public System.Data.Linq.Table<Action> Action
		{
			get
			{
				return this.GetTable<Action>();
			}
		}
		
		public System.Data.Linq.Table<Alarm> Alarm
		{
			get
			{
				return this.GetTable<Alarm>();
			}
		}
		
		public System.Data.Linq.Table<AlarmOperator> AlarmOperator
		{
			get
			{
				return this.GetTable<AlarmOperator>();
			}
		}
		
		public System.Data.Linq.Table<Device> Device
		{
			get
			{
				return this.GetTable<Device>();
			}
		}
		
		public System.Data.Linq.Table<DialupEntry> DialupEntry
		{
			get
			{
				return this.GetTable<DialupEntry>();
			}
		}
		
		public System.Data.Linq.Table<Event> Event
		{
			get
			{
				return this.GetTable<Event>();
			}
		}
		
		public System.Data.Linq.Table<Job> Job
		{
			get
			{
				return this.GetTable<Job>();
			}
		}
		
		public System.Data.Linq.Table<Monitor> Monitor
		{
			get
			{
				return this.GetTable<Monitor>();
			}
		}
		
		public System.Data.Linq.Table<Node> Node
		{
			get
			{
				return this.GetTable<Node>();
			}
		}
		
		public System.Data.Linq.Table<Plugin> Plugin
		{
			get
			{
				return this.GetTable<Plugin>();
			}
		}
		
		public System.Data.Linq.Table<Relay> Relay
		{
			get
			{
				return this.GetTable<Relay>();
			}
		}
		
		public System.Data.Linq.Table<RelayOutput> RelayOutput
		{
			get
			{
				return this.GetTable<RelayOutput>();
			}
		}
		
		public System.Data.Linq.Table<Sensor> Sensor
		{
			get
			{
				return this.GetTable<Sensor>();
			}
		}
		
		public System.Data.Linq.Table<SensorAlarm> SensorAlarm
		{
			get
			{
				return this.GetTable<SensorAlarm>();
			}
		}
		
		public System.Data.Linq.Table<SensorAlarmTarget> SensorAlarmTarget
		{
			get
			{
				return this.GetTable<SensorAlarmTarget>();
			}
		}
		
		public System.Data.Linq.Table<SensorData> SensorData
		{
			get
			{
				return this.GetTable<SensorData>();
			}
		}
		
		public System.Data.Linq.Table<SensorGroup> SensorGroup
		{
			get
			{
				return this.GetTable<SensorGroup>();
			}
		}
		
		public System.Data.Linq.Table<SensorGroupRel> SensorGroupRel
		{
			get
			{
				return this.GetTable<SensorGroupRel>();
			}
		}
		
		public System.Data.Linq.Table<SensorType> SensorType
		{
			get
			{
				return this.GetTable<SensorType>();
			}
		}
		
		public System.Data.Linq.Table<SensorTypeCategory> SensorTypeCategory
		{
			get
			{
				return this.GetTable<SensorTypeCategory>();
			}
		}
		
		public System.Data.Linq.Table<Settings> Settings
		{
			get
			{
				return this.GetTable<Settings>();
			}
		}
		
		public System.Data.Linq.Table<Target> Target
		{
			get
			{
				return this.GetTable<Target>();
			}
		}
		
		public System.Data.Linq.Table<TargetAction> TargetAction
		{
			get
			{
				return this.GetTable<TargetAction>();
			}
		}
		
		public System.Data.Linq.Table<User> User
		{
			get
			{
				return this.GetTable<User>();
			}
		}
		
		public System.Data.Linq.Table<WoodTypeCategory> WoodTypeCategory
		{
			get
			{
				return this.GetTable<WoodTypeCategory>();
			}
		}
		
		public System.Data.Linq.Table<WoodTypes> WoodTypes
		{
			get
			{
				return this.GetTable<WoodTypes>();
			}
		}
	}
}
