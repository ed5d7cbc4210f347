/*
 * Maps a sensor type category row for LINQ to SQL, with its name and the set of SensorType rows in
 * it. Setters raise PropertyChanging before and PropertyChanged after a real change, for a
 * tracking DataContext. The SensorType set's callbacks point each added type at this category and
 * clear that reference when the type is removed.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    /// <summary>
    /// A group of sensor types. The ID is the SensorTypeCategoryEnum value, so it is assigned, not
    /// generated.
    /// </summary>
    [Table]
    public class SensorTypeCategory : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _ID;
        private string _Name;
        private EntitySet<SensorType> _SensorType;

        public SensorTypeCategory()
        {
            // The set is created here together with its callbacks, before any load or Assign fills
            // it, so every member added to it goes through attach_SensorType.
            _SensorType = new EntitySet<SensorType>(new System.Action<SensorType>(attach_SensorType), new System.Action<SensorType>(detach_SensorType));
        }

        [Column(Storage = "_ID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int ID
        {
            get { return _ID; }
            set
            {
                // The ID is assigned rather than generated, so it must be set before insert; a new
                // category left at 0 would be inserted with key 0.
                if (_ID != value)
                {
                    SendPropertyChanging();
                    _ID = value;
                    SendPropertyChanged("ID");
                }
            }
        }

        [Column(Storage = "_Name", DbType = "NVarChar(64) NOT NULL", CanBeNull = false)]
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

        [Association(Name = "SensorTypeCategory_SensorType", Storage = "_SensorType", ThisKey = "ID", OtherKey = "SensorTypeCategoryID")]
        public EntitySet<SensorType> SensorType
        {
            get { return _SensorType; }
            set { _SensorType.Assign(value); }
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

        private void attach_SensorType(SensorType entity)
        {
            SendPropertyChanging();
            entity.SensorTypeCategory = this;
        }

        private void detach_SensorType(SensorType entity)
        {
            // Called when a type leaves the set; the type's back reference is cleared so that both
            // sides agree.
            SendPropertyChanging();
            entity.SensorTypeCategory = null;
        }
    }
}
