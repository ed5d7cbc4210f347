/*
 * Maps a TargetAction row that links one Target to one Action, with an identity key, the two
 * foreign keys and per-link settings stored as XML text. The Target and Action references and
 * their ID columns are kept in step by paired setters, which also move this row between the
 * parents' TargetAction sets. ActionLogic turns the stored ActionID into an IAction initialised
 * with this row. The explicit ISettingsManager.Settings converts the stored text to and from an
 * XmlDocument.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Xml;

using CALLEMEX.JalviRen.Actions;

namespace CALLEMEX.JalviRen.DB
{
    [Table]
    public class TargetAction : ISettingsManager, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _ID;

        private int _TargetID;

        private int _ActionID;

        private string _Settings;

        private EntityRef<Action> _Action;

        private EntityRef<Target> _Target;

        /// <summary>
        /// Both references start unloaded, so the first assignment of either is always accepted by
        /// its setter.
        /// </summary>
        public TargetAction()
        {
            this._Action = default(EntityRef<Action>);
            this._Target = default(EntityRef<Target>);
        }

        #region COLUMNS

        [Column(Storage = "_ID", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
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

        [Column(Storage="_TargetID", DbType="Int NOT NULL")]
        public int TargetID
        {
            get
            {
                return this._TargetID;
            }
            set
            {
                if ((this._TargetID != value))
                {
                    // While the Target reference is loaded or set, TargetID can change only by
                    // assigning Target, which keeps the key and the reference equal.
                    if (this._Target.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._TargetID = value;
                    this.SendPropertyChanged("TargetID");
                }
            }
        }
        
        [Column(Storage="_ActionID", DbType="Int NOT NULL")]
        public int ActionID
        {
            get
            {
                return this._ActionID;
            }
            set
            {
                if ((this._ActionID != value))
                {
                    // Same rule for ActionID and the Action reference.
                    if (this._Action.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._ActionID = value;
                    this.SendPropertyChanged("ActionID");
                }
            }
        }

        /// <summary>
        /// The settings text is left out of the update concurrency check.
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
        [Association(Name="Action_TargetAction", Storage="_Action", ThisKey="ActionID", OtherKey="ID", IsForeignKey=true, DeleteOnNull=true)]
        public Action Action
        {
            get
            {
                return this._Action.Entity;
            }
            set
            {
                Action previousValue = this._Action.Entity;
                // Example: moving a link from action A (ID 2) to action B (ID 5) clears the
                // reference and removes the row from A's TargetAction set. It then sets the
                // reference to B, adds the row to B's set and makes ActionID 5. Because the
                // reference is cleared before Remove, the detach callback's nested Action = null
                // finds null already there, marked as assigned, so it does nothing. Likewise B's
                // attach callback finds B already set.
                if (((previousValue != value) || (this._Action.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._Action.Entity = null;
                        previousValue.TargetAction.Remove(this);
                    }
                    this._Action.Entity = value;
                    if ((value != null))
                    {
                        value.TargetAction.Add(this);
                        this._ActionID = value.ID;
                    }
                    else
                    {
                        // Setting Action to null zeros ActionID and, because of DeleteOnNull,
                        // marks this row for deletion on the next SubmitChanges.
                        this._ActionID = default(int);
                    }
                    this.SendPropertyChanged("Action");
                }
            }
        }
        
        [Association(Name="Target_TargetAction", Storage="_Target", ThisKey="TargetID", OtherKey="ID", IsForeignKey=true, DeleteOnNull=true)]
        public Target Target
        {
            get
            {
                return this._Target.Entity;
            }
            set
            {
                Target previousValue = this._Target.Entity;
                // Follows the same steps as Action, against the Target's TargetAction set and
                // TargetID.
                if (((previousValue != value) || (this._Target.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._Target.Entity = null;
                        previousValue.TargetAction.Remove(this);
                    }
                    this._Target.Entity = value;
                    if ((value != null))
                    {
                        value.TargetAction.Add(this);
                        this._TargetID = value.ID;
                    }
                    else
                    {
                        this._TargetID = default(int);
                    }
                    this.SendPropertyChanged("Target");
                }
            }
        }

        #endregion

        #region ACTION LOGIC

        public IAction ActionLogic
        {
            get
            {
                // Each read calls ActionLibrary.Create with ActionID and then Initialize with this
                // row; nothing is cached here, so every read repeats that work.
                IAction action = ActionLibrary.Create(ActionID);
                action.Initialize(this);
                return action;
            }
        }

        #endregion

        #region ISettingsManager Members

        XmlDocument ISettingsManager.Settings
        {
            get
            {
                XmlDocument settings = null;
                // Null or empty text yields a null document rather than an empty one.
                if (!String.IsNullOrEmpty(this.Settings))
                {
                    settings = new XmlDocument();
                    // With no resolver, LoadXml does not fetch external DTDs or entities
                    // referenced by the stored text.
                    settings.XmlResolver = null;
                    settings.LoadXml(this.Settings);                    
                }
                return settings;
            }
            set
            {
                // Storing null clears the column. Otherwise the whole document, root element
                // included, is saved as its OuterXml, which the getter above reads back. An empty
                // string stored through the public Settings also reads back as null.
                if (value == null)
                {
                    this.Settings = null;
                }
                else
                {
                    this.Settings = value.OuterXml;
                }
            }
        }
        #endregion

        public override string ToString()
        {
            // Shows the linked Action's Name.
            return this.Action.Name;
        }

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
