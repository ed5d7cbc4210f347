/*
 * Maps one setting row for LINQ to SQL, keyed by its name, with a nullable text value of up to
 * 4000 characters. Both setters raise PropertyChanging and PropertyChanged only on a real change,
 * so a tracking DataContext notices the edit.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    /// <summary>
    /// One name/value setting, read and written through AppSettings. The name is the key. Not
    /// CALLEMEX.JalviRen.Properties.Settings.
    /// </summary>
    [Table]
    public class Settings : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private string _Name;
        private string _Value;

        public Settings()
        {
        }

        /// <summary>
        /// Name is the primary key, so two settings cannot share a name, and LINQ to SQL rejects a
        /// change to the key of a row it already tracks.
        /// </summary>
        [Column(Storage = "_Name", DbType = "NVarChar(64) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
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

        /// <summary>
        /// Nullable: a setting whose default is null is stored as NULL.
        /// </summary>
        [Column(Storage = "_Value", DbType = "NVarChar(4000)")]
        public string Value
        {
            get { return _Value; }
            set
            {
                // Strings compare by value, so assigning an equal string marks nothing as changed;
                // null and an empty string count as different.
                if (_Value != value)
                {
                    SendPropertyChanging();
                    _Value = value;
                    SendPropertyChanged("Value");
                }
            }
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
    }
}
