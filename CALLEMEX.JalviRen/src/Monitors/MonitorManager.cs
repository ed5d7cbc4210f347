/*
 * Loads monitor plug-ins from the current application domain, gives each one a settings store
 * keyed by its ID, passes sensor readings to them and finally shuts them down. LoadMonitors must
 * run first, because Monitors, Process and Shutdown all read the list it assigns. Load and
 * initialization failures go to ErrorHandler and are also shown in a modal error dialog. Failures
 * in Process or Shutdown go only to ErrorHandler. MonitorSettingsManager stores a plug-in's
 * settings as XML text in the Monitor row whose ID holds the plug-in GUID's bytes.
 */
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.Common.Plugins;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Linq;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace CALLEMEX.JalviRen.Monitors
{
    internal static class MonitorManager
    {
        /// <summary>
        /// Null until LoadMonitors assigns it, and emptied by Shutdown.
        /// </summary>
        private static List<IMonitor> monitors;

        internal static void LoadMonitors()
        {
            monitors = Loader.GetPlugins<IMonitor>(AppDomain.CurrentDomain,
                ( ld, t) =>
                {
                    try
                    {
                        // Calling ld inside the try lets an exception thrown while loading type t
                        // be reported with that type's name and file.
                        ld();
                    }
                    catch (Exception e)
                    {
                        ErrorHandler.Handle(e, false);
                        Exception inner = e;
                        // A TargetInvocationException wraps the exception raised by the invoked
                        // code, so its inner exception, when present, is shown to name the real
                        // cause.
                        if (e is TargetInvocationException)
                        {
                            TargetInvocationException ee = (TargetInvocationException)e;
                            if (ee.InnerException != null) inner = ee.InnerException;
                        }
                        using (UI.Forms.MonitoringCenterErrorForm errorForm = new UI.Forms.MonitoringCenterErrorForm(String.Format("Could not load monitor plugin {0} from file:{1}{1}{2}", t.FullName, Environment.NewLine, new Uri(t.Assembly.CodeBase).LocalPath), String.Format("{0}: {1}{2}{3}", inner.GetType().FullName, inner.Message, Environment.NewLine, inner.StackTrace)))
                        {
                            errorForm.Text = "JalviRen - Monitor Load Error";
                            errorForm.ShowDialog();
                        }
                    }
                });
            HashSet<Guid> knownIDs = new HashSet<Guid>();
            foreach (IMonitor action in monitors)
            {
                try
                {
                    // A later plug-in reusing an ID is reported and not initialized, because two
                    // plug-ins with one ID would share one settings row; the first plug-in keeps
                    // the ID.
                    if (knownIDs.Contains(action.ID)) throw new ArgumentException("Duplicate monitor plug-in ID found");
                    knownIDs.Add(action.ID);

                    MonitorSettingsManager sm = new MonitorSettingsManager(action);
                    action.Initialize(sm);
                }
                catch (Exception e)
                {
                    ErrorHandler.Handle(e, false);
                    Type t = action.GetType();
                    using (UI.Forms.MonitoringCenterErrorForm errorForm = new UI.Forms.MonitoringCenterErrorForm(String.Format("Could not initialize monitor plugin {0} from file:{1}{1}{2}", t.FullName, Environment.NewLine, new Uri(t.Assembly.CodeBase).LocalPath), String.Format("{0}: {1}{2}{3}", e.GetType().FullName, e.Message, Environment.NewLine, e.StackTrace)))
                    {
                        errorForm.Text = "JalviRen - Monitor Load Error";
                        errorForm.ShowDialog();
                    }
                }
            }
        }

        internal static ReadOnlyCollection<IMonitor> Monitors { get { return monitors.AsReadOnly(); } }

        internal static void Shutdown()
        {
            // Each monitor is removed before its Shutdown runs, so the list ends empty even when a
            // Shutdown throws, and a later Process does nothing.
            while (monitors.Count > 0)
            {
                IMonitor monitor = monitors[0];
                monitors.RemoveAt(0);
                try
                {
                    monitor.Shutdown();
                }
                catch (Exception e)
                {
                    ErrorHandler.Handle(e, false);
                }
            }
        }

        internal static void Process(SensorData sd, UInt32 AlarmStatusBN)
        {
            // With no monitors, the reading is never built, so the sensor and node navigation is
            // skipped.
            if (monitors.Count > 0)
            {
                // One Reading is shared by every monitor; PhyID and Value are cast to uint, and
                // Input to byte.
                Reading r = new Reading(
                    sd.SensorSensor.Node.Name
                    , (uint)sd.SensorSensor.Node.PhyID
                    , sd.SensorSensor.Name
                    , (byte)sd.SensorSensor.Input
                    , sd.Date
                    , (uint)sd.Value
                    , sd.Converted
                    , AlarmStatusBN);
                foreach (IMonitor monitor in monitors)
                {
                    // Each call is caught separately, so a throwing monitor does not stop the rest
                    // from receiving the reading.
                    try
                    {
                        monitor.Process(r);
                    }
                    catch (Exception e)
                    {
                        ErrorHandler.Handle(e, false);
                    }
                }
            }
        }
    }

    class MonitorSettingsManager : ISettingsManager
    {
        private Guid monitorID;
        public MonitorSettingsManager(IMonitor monitor)
        {
            this.monitorID = monitor.ID;
        }

        public XmlDocument Settings
        {
            get
            {
                XmlDocument settings = null;
                // The 16 bytes from Guid.ToByteArray are the key compared with Monitor.ID.
                Binary binaryMonitorID = new Binary(monitorID.ToByteArray());
                using (JalvirenDataContext dc = Database.CreateDataContext())
                {
                    var monitorQuery = from m in dc.Monitor
                                       where m.ID == binaryMonitorID
                                       select m;
                    // SingleOrDefault gives null when no row matches and throws when more than one
                    // does.
                    var monitor = monitorQuery.SingleOrDefault();

                    // A missing row or empty Settings text yields null, not an empty document.
                    if (monitor != null && !String.IsNullOrEmpty(monitor.Settings))
                    {
                        settings = new XmlDocument();
                        settings.LoadXml(monitor.Settings);
                    }
                }
                // Each read builds a new document from a fresh data context, so edits to it are
                // saved only by assigning it back.
                return settings;
            }
            set
            {
                Binary binaryMonitorID = new Binary(monitorID.ToByteArray());
                using (JalvirenDataContext dc = Database.CreateDataContext())
                {
                    var monitorQuery = from m in dc.Monitor
                                       where m.ID == binaryMonitorID
                                       select m;
                    var monitor = monitorQuery.SingleOrDefault();

                    // A non-null value creates the row if needed. Null clears Settings but keeps
                    // the row, and null with no row changes nothing.
                    if (value != null)
                    {
                        if (monitor == null)
                        {
                            monitor = new Monitor();
                            monitor.ID = binaryMonitorID;
                            dc.Monitor.InsertOnSubmit(monitor);
                        }
                        monitor.Settings = value.OuterXml;
                    }
                    else if(monitor != null)
                    {
                        monitor.Settings = null;
                    }

                    dc.SubmitChanges();
                }
            }
        }
    }
}
