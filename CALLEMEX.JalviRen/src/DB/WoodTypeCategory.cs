/*
 * Maps a wood type category row for LINQ to SQL, with a name of up to 100 characters and the set
 * of WoodTypes rows in it. Setters notify a tracking DataContext before and after each real
 * change. The set's callbacks point each WoodTypes entry added to it at this category and clear
 * that reference on removal.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    /// <summary>
    /// A group of wood types, shown as the category in the wood type list. The ID is assigned,
    /// not generated.
    /// </summary>
    [Table]
    public class WoodTypeCategory : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared args with an empty name: PropertyChanging only tells the tracker that this entity
        /// is about to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _ID;
        private string _Name;
        private EntitySet<WoodTypes> _WoodTypes;

        public WoodTypeCategory()
        {
            _WoodTypes = new EntitySet<WoodTypes>(new System.Action<WoodTypes>(attach_WoodTypes), new System.Action<WoodTypes>(detach_WoodTypes));
        }

        /// <summary>
        /// Not generated: the caller sets the ID before insert, and an ID left unset is inserted as
        /// 0.
        /// </summary>
        [Column(Storage = "_ID", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int ID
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

        [Column(Storage = "_Name", DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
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

        [Association(Name = "WoodTypeCategory_WoodTypes", Storage = "_WoodTypes", ThisKey = "ID", OtherKey = "WoodTypeCategoryID")]
        public EntitySet<WoodTypes> WoodTypes
        {
            get { return _WoodTypes; }
            // Assign fills the existing set, keeping its attach and detach callbacks, rather than
            // replacing the field.
            set { _WoodTypes.Assign(value); }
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

        private void attach_WoodTypes(WoodTypes entity)
        {
            SendPropertyChanging();
            // When an entry is added to WoodTypes, its WoodTypeCategory is set to this category so
            // that both ends agree.
            entity.WoodTypeCategory = this;
        }

        private void detach_WoodTypes(WoodTypes entity)
        {
            SendPropertyChanging();
            entity.WoodTypeCategory = null;
        }
    }
}
