/*
 * Loads every IAction plugin found in the current AppDomain and gives each one a stable database
 * ID, so actions can be stored by number and rebuilt later. LoadActions must run before GetNames
 * or Create, because it creates the two lookup tables they read; calling it again replaces both
 * tables. Each plugin's Name is used as its key in the Action table. A row is inserted for a name
 * seen for the first time, and the row's ID is then mapped both ways to the plugin's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.Common.Plugins;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.DB;
using System.Windows.Forms;
using CALLEMEX.JalviRen.UI.Forms;
using System.Data;
using CALLEMEX.JalviRen.Actions;

namespace CALLEMEX.JalviRen.Actions
{
    internal static class ActionLibrary
    {
        private static Dictionary<Int32, Type> s_idToType;
        private static Dictionary<Type, Int32> s_typeToId;

        public static void LoadActions()
        {
            s_idToType = new Dictionary<int, Type>();
            s_typeToId = new Dictionary<Type, int>();

            // The callback gets a delegate that does the actual load, plus the plugin type. A
            // failure is logged and shown in a modal dialog, and the callback itself does not
            // rethrow.
            List<IAction> actions = Loader.GetPlugins<IAction>(AppDomain.CurrentDomain, (System.Action ld, Type t) =>
            {
                try
                {
                    ld();
                }
                catch (Exception ex)
                {
                    ErrorHandler.Handle(ex, false);
                    Exception innerException = ex;

                    // Failures inside a plugin constructor arrive wrapped one level deep, so the
                    // inner exception is shown when there is one.
                    if (ex is TargetInvocationException)
                    {
                        // exception may be eaten by reflection
                        TargetInvocationException reflEx = (TargetInvocationException)ex;
                        if (reflEx.InnerException != null)
                            innerException = reflEx.InnerException;
                    }

                    // CodeBase is a URI, so it goes through Uri.LocalPath to show a plain file
                    // path for the plugin's assembly.
                    using (MonitoringCenterErrorForm form = new MonitoringCenterErrorForm(
                        String.Format("Could not load action plugin {0} from file:{1}{1}{2}",
                                       t.FullName, Environment.NewLine, new Uri(t.Assembly.CodeBase).LocalPath),
                        String.Format("{0}: {1}{2}{3}", innerException.GetType().FullName,
                                      innerException.Message, Environment.NewLine,
                                      innerException.StackTrace)))
                    {
                        form.Text = "JalviRen - Action Load Error";
                        form.ShowDialog();
                    }
                }
            });

            using (JalvirenDataContext db = new JalvirenDataContext(Database.Connection))
            {
                foreach (IAction action in actions)
                {
                    // See if this action exists in the DB
                    // if not then add it.
                    var dbAction = db.Action.Where(a => a.Name == action.Name).SingleOrDefault();

                    if (dbAction == null)
                    {
                        dbAction = new CALLEMEX.JalviRen.DB.Action();
                        db.Action.InsertOnSubmit(dbAction);
                        dbAction.Name = action.Name;
                        // Submitting at once gives the new row its ID, which the query below reads
                        // back.
                        db.SubmitChanges();
                    }

                    int id = (from a in db.Action
                              where a.Name == action.Name
                              select a.ID).Single();
                    // Add throws on a repeated key, for example when two plugin types report the
                    // same Name and so resolve to the same ID.
                    s_idToType.Add(id, action.GetType());
                    s_typeToId.Add(action.GetType(), id);
                }
            }
        }

        /// <summary>
        /// Each registered type is instantiated once, only to read its Name, and the result is
        /// keyed by database ID.
        /// </summary>
        public static Dictionary<int, string> GetNames()
        {
            Dictionary<int, string> nameTable = new Dictionary<int, string>();
            s_idToType.Keys.ToList().ForEach(delegate(int id)
            { nameTable.Add(id, Create(id).Name); });
            return nameTable;
        }

        /// <summary>
        /// Returns a new instance on every call, built with the type's parameterless constructor,
        /// or null when the ID was not registered.
        /// </summary>
        public static IAction Create(int id)
        {
            Type type = null;
            IAction action = null;

            if (s_idToType.TryGetValue(id, out type))
            {
                action = (IAction)Activator.CreateInstance(type);
            }

            return action;
        }
    }
}
