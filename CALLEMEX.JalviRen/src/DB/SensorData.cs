/*
 * Maps one sensor reading, keyed by sensor ID and timestamp, holding the raw value, a converted
 * value and an exported flag. It exposes the reading to the analytics code through the IReading
 * interface. The Sensor key and the SensorSensor reference are kept in step by their setters,
 * following the same foreign-key pattern as the other entities. Reconvert loads every stored
 * reading for one sensor in a new context and passes each to the engine's converter. It then
 * writes all changes back in one SubmitChanges, inside a caller's transaction if one is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq.Expressions;
using System.ComponentModel;

namespace CALLEMEX.JalviRen.DB
{
	[Table]
	public class SensorData : CALLEMEX.Analytics.IReading, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		public SensorData()
		{
			this._SensorSensor = default(EntityRef<Sensor>);
		}

		#region SENSOR
			
		private int _Sensor;

		[Column(Storage="_Sensor", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int Sensor
		{
			get { return this._Sensor; }
			set
			{
				if ((this._Sensor != value))
				{
					// Once SensorSensor is loaded or set, the key can only change through that
					// reference, so both sides stay in agreement.
					if (this._SensorSensor.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._Sensor = value;
					this.SendPropertyChanged("Sensor");
				}
			}
		}

		#endregion
		
		#region DATE

		private System.DateTime _Date;

		/// <summary>
		/// Sensor and Date together form the key, so one sensor can hold at most one reading per
		/// timestamp.
		/// </summary>
		[Column(Storage="_Date", DbType="DateTime NOT NULL", IsPrimaryKey=true)]
		public System.DateTime Date
		{
			get 
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
				}
			}
		}

		public DateTime LocalDate
		{
			get
			{
                // ToLocalTime treats a Date of Unspecified kind as UTC and returns a Local one
                // unchanged.
                return Date.ToLocalTime();
			}
		}

		#endregion
		
		#region VALUE

		private long _Value;
		
		[Column(Storage="_Value", DbType="BigInt NOT NULL")]
		public long Value
		{
			get        				
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this.SendPropertyChanging();
					this._Value = value;
					this.SendPropertyChanged("Value");
				}
			}
		}

		#endregion
		
		#region CONVERTED

		private double _Converted;
		
		[Column(Storage="_Converted", DbType="Float NOT NULL")]
		public double Converted
		{
			get
			{
				return this._Converted;
			}
			set
			{
				if ((this._Converted != value))
				{
					this.SendPropertyChanging();
					this._Converted = value;
					this.SendPropertyChanged("Converted");
				}
			}
		}

		#endregion

		#region EXPORTED

		private bool _Exported;
		
		[Column(Storage="_Exported", DbType="Bit NOT NULL")]
		public bool Exported
		{
			get
			{
				return this._Exported;
			}
			set
			{
				if ((this._Exported != value))
				{
					this.SendPropertyChanging();
					this._Exported = value;
					this.SendPropertyChanged("Exported");
				}
			}
		}

		#endregion
		#region SENSOR li
				
		private EntityRef<Sensor> _SensorSensor;

		[Association(Name="Sensor_SensorData", Storage="_SensorSensor", ThisKey="Sensor", OtherKey="ID", IsForeignKey=true, DeleteOnNull=true)]
		public Sensor SensorSensor
		{
			get
			{
				return this._SensorSensor.Entity;
				
			}
			set
			{
				Sensor previousValue = this._SensorSensor.Entity;
                // This passes on the first assignment even if the value is unchanged, and on any
                // real change. The old reference is cleared before this reading is removed from
                // the old sensor's SensorData set. Then the new sensor's ID is copied into the
                // key, or 0 is stored when the value is null.
                if (((previousValue != value) || (this._SensorSensor.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SensorSensor.Entity = null;
						previousValue.SensorData.Remove(this);
					}
					this._SensorSensor.Entity = value;
					if ((value != null))
					{
                        value.SensorData.Add(this);
                        this._Sensor = value.ID;
                        
					}
					else
					{
						this._Sensor = default(int);
					}
					this.SendPropertyChanged("SensorSensor");
				}       
			}       			
		}

		#endregion

		#region METHODS

        public static void Reconvert(int sensorID)
        {
            Reconvert(sensorID, null);
        }

        /// <summary>
        /// Setting tx makes the context's query and SubmitChanges run inside the caller's SqlCe
        /// transaction; with null, no transaction is set. Example: for sensor 7 with 3 stored
        /// readings, all 3 are loaded, each goes through Converter.Convert, and their changes are
        /// sent together.
        /// </summary>
        public static void Reconvert(int sensorID, SqlCeTransaction tx)
        {
            using (JalvirenDataContext ctx = new JalvirenDataContext(CALLEMEX.JalviRen.Data.Database.Connection))
            {
                if (tx != null) ctx.Transaction = tx;
                foreach (SensorData reading in ctx.SensorData.Where(sd => sd.Sensor == sensorID))
                {
                    CALLEMEX.JalviRen.Engine.Converter.Convert(reading);
                }
                ctx.SubmitChanges();
            }
        }

		#endregion
        #region IReading Members

        uint CALLEMEX.Analytics.IReading.Raw
        {
            get { return (uint)Value; }
        }

        DateTime CALLEMEX.Analytics.IReading.Timestamp
        {
            get { return Date; }
        }

        int CALLEMEX.Analytics.IReading.SensorID
        {
            get { return SensorSensor.AnalyticsID.Value; }
        }

        #endregion

		#region NOTIFICATION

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

		#endregion
    }
}
