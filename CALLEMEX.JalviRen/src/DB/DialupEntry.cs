/*
 * Maps one dial-up entry row for LINQ to SQL: a DialOrder key plus optional name, user name and
 * password columns of up to 64 characters. Each setter raises PropertyChanging before it writes
 * and PropertyChanged after, and does nothing when the value is unchanged.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CALLEMEX.JalviRen.DB
{
    [Table]
    public class DialupEntry : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _DialOrder;
        private string _Name;
        private string _UserName;
        private string _Password;

        /// <summary>
        /// Wherever an entry is turned into text, its Name is shown; an entry with no name yields
        /// null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public DialupEntry()
        {
        }

        /// <summary>
        /// The database does not generate this key, so the caller must choose a DialOrder no other
        /// entry uses; two new entries both left at 0 would share a key.
        /// </summary>
        [Column(Storage = "_DialOrder", DbType = "Int NOT NULL", IsPrimaryKey = true)]
        public int DialOrder
        {
            get { return _DialOrder; }
            set
            {
                if (_DialOrder != value)
                {
                    SendPropertyChanging();
                    _DialOrder = value;
                    SendPropertyChanged("DialOrder");
                }
            }
        }

        [Column(Storage = "_Name", DbType = "NVarChar(64)")]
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

        [Column(Storage = "_UserName", DbType = "NVarChar(64)")]
        public string UserName
        {
            get { return _UserName; }
            set
            {
                if (_UserName != value)
                {
                    SendPropertyChanging();
                    _UserName = value;
                    SendPropertyChanged("UserName");
                }
            }
        }

        [Column(Storage = "_Password", DbType = "NVarChar(64)")]
        public string Password
        {
            get { return _Password; }
            set
            {
                if (_Password != value)
                {
                    SendPropertyChanging();
                    _Password = value;
                    SendPropertyChanged("Password");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The shared empty-name args tell listeners a change is coming but not which column.
        /// </summary>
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
