using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CALLEMEX.Common.Plugins;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.Actions;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Monitors;
using CALLEMEX.JalviRen.Plugins;

namespace CALLEMEX.JalviRen.Engine
{
    /// <summary>
    /// Starts and stops the engine's services, loads the device plug-ins and keeps one adapter per
    /// device they provide. Every message any known adapter receives is raised as IODemux, on that
    /// adapter's thread. A plug-in device's adapter stays known from start (or plug-in) until stop
    /// (or unplug), connected or not; any other adapter, such as an import file's, is known from
    /// Connect to Disconnect, and is not one of Adapters.
    /// </summary>
    internal static class MonitoringEngine
    {
        #region Fields

        private const string CAN_ASSEMBLY_NAME = "CALLEMEX.IO.CAN.dll";

        private static readonly object s_lock = new object();
        private static List<IPlugin> s_plugins = null;
        private static List<CallemexIOStreamAdapter> s_adapters = new List<CallemexIOStreamAdapter>();
        /// <summary>
        /// The adapters of plug-in devices, with the plug-in that provides each.
        /// </summary>
        private static Dictionary<CallemexIOStreamAdapter, IPlugin> s_devices = new Dictionary<CallemexIOStreamAdapter, IPlugin>();
        private static List<Scheduler> s_schedulers = new List<Scheduler>();
        private static volatile bool s_enabled = false;

        /// <summary>
        /// Whether readings are reported in ohms; kept equal to AppSettings.ReportOhms.
        /// </summary>
        internal static bool config_ReportOhms = false;

        #endregion

        #region Events

        /// <summary>
        /// Raised for every message a known adapter receives; a null message ends that adapter's
        /// stream.
        /// </summary>
        internal static event CALLEMEXReceivedHandler IODemux;

        #endregion

        #region Properties

        /// <summary>
        /// True from a finished Start until Stop.
        /// </summary>
        internal static bool Enabled
        {
            get { return s_enabled; }
        }

        /// <summary>
        /// The device plug-ins, null until Start has loaded them.
        /// </summary>
        internal static List<IPlugin> Plugins
        {
            get { return s_plugins; }
        }

        /// <summary>
        /// A copy of the plug-in devices' adapters, the devices that the Devices tab lists.
        /// </summary>
        internal static IEnumerable<CallemexIOStreamAdapter> Adapters
        {
            get
            {
                lock (s_lock)
                    return s_adapters.Where(a => s_devices.ContainsKey(a)).ToArray();
            }
        }

        /// <summary>
        /// A copy of the schedulers of the connected bus devices.
        /// </summary>
        internal static IEnumerable<Scheduler> Schedulers
        {
            get
            {
                lock (s_lock)
                    return s_schedulers.ToArray();
            }
        }

        #endregion

        #region Start and Stop

        /// <summary>
        /// Loads the actions and monitors, starts the services that handle readings and events,
        /// then loads the device plug-ins and connects every device they find.
        /// </summary>
        internal static void Start()
        {
            config_ReportOhms = AppSettings.ReportOhms;

            PluginLibrary.Init();
            ActionLibrary.LoadActions();
            MonitorManager.LoadMonitors();
            LastReadingCache.Init();
            NodeStateMonitor.Start();
            EventHandler.Start();
            EventHandler.LogReadingReceived += EventHandler_LogReadingReceived;
            ScheduledSync.Init();
            IO.Relay.Initialize();
            // Alarms fire from the event handler's thread once a device sends readings, so the
            // action runner listens before any device connects; its thread is the only one that
            // keeps the process alive, so it starts after every step that can fail.
            ActionRunner.Start();

            // The CAN plug-in's assembly sits beside the exe, where the installer puts it when a CAN
            // adapter is chosen, not in Plugins: loaded here, the loader finds its plug-in.
            string canAssembly = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CAN_ASSEMBLY_NAME);
            if (File.Exists(canAssembly))
                Assembly.LoadFrom(canAssembly);

            List<IPlugin> plugins = Loader.GetPlugins<IPlugin>(AppDomain.CurrentDomain, (ld, t) =>
            {
                // A plug-in whose constructor throws is left out; the others still load.
                try
                {
                    ld();
                }
                catch (Exception ex)
                {
                    ErrorHandler.Handle(ex, false);
                }
            });
            s_plugins = plugins;

            foreach (IPlugin plugin in plugins)
            {
                try
                {
                    PluginLibrary.Register(plugin);
                    plugin.Initialize(new PluginSettingsManager(plugin));
                    foreach (ICallemexIOStream device in plugin.GetDevices())
                        AddDevice(plugin, device);
                }
                catch (Exception ex)
                {
                    ErrorHandler.Handle(ex, false);
                }
            }

            USBManager.DeviceAdded += USBManager_DeviceAdded;
            USBManager.DeviceRemoved += USBManager_DeviceRemoved;

            s_enabled = true;
        }

        /// <summary>
        /// Disconnects and releases the devices and plug-ins, then stops the services in the
        /// reverse order of Start.
        /// </summary>
        internal static void Stop()
        {
            s_enabled = false;

            USBManager.DeviceAdded -= USBManager_DeviceAdded;
            USBManager.DeviceRemoved -= USBManager_DeviceRemoved;

            CallemexIOStreamAdapter[] known;
            lock (s_lock)
                known = s_adapters.ToArray();
            foreach (CallemexIOStreamAdapter adapter in known)
            {
                try
                {
                    if (adapter.Stream.Connected)
                        Disconnect(adapter);
                }
                catch (Exception ex)
                {
                    ErrorHandler.Handle(ex, false);
                }
                Detach(adapter);
                adapter.Dispose();
            }
            lock (s_lock)
            {
                s_devices.Clear();
                s_schedulers.Clear();
            }

            if (s_plugins != null)
            {
                foreach (IPlugin plugin in s_plugins)
                {
                    try
                    {
                        plugin.Cleanup();
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Handle(ex, false);
                    }
                }
            }

            EventHandler.LogReadingReceived -= EventHandler_LogReadingReceived;
            EventHandler.Stop();
            ActionRunner.Stop();
            NodeStateMonitor.Stop();
            MonitorManager.Shutdown();
            LastReadingCache.Stop();
        }

        #endregion

        #region Connect and Disconnect

        /// <summary>
        /// Makes the adapter known, if it is not yet, and connects its stream; true when the
        /// stream connected. The adapter's own thread is started by whoever created it.
        /// </summary>
        internal static bool Connect(CallemexIOStreamAdapter adapter)
        {
            Attach(adapter);

            bool connected = adapter.Stream.Connect() > 0;
            if (connected && adapter.Stream is ICallemexSchedulableIOStream)
            {
                int deviceID = PluginLibrary.LookupID(adapter.Stream);
                int maxPending;
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    maxPending = db.Device.Single(d => d.ID == deviceID).PollingMax;
                }
                lock (s_lock)
                    s_schedulers.Add(new Scheduler(adapter, maxPending));
            }
            return connected;
        }

        /// <summary>
        /// Disconnects the adapter's stream; true unless the stream reports a failure. An adapter
        /// that is not a plug-in device's is forgotten.
        /// </summary>
        internal static bool Disconnect(CallemexIOStreamAdapter adapter)
        {
            lock (s_lock)
            {
                foreach (Scheduler scheduler in s_schedulers.Where(s => s.Adapter == adapter))
                    scheduler.Stop();
                s_schedulers.RemoveAll(s => s.Adapter == adapter);
            }

            bool disconnected = adapter.Stream.Disconnect() >= 0;

            bool isDevice;
            lock (s_lock)
                isDevice = s_devices.ContainsKey(adapter);
            if (!isDevice)
                Detach(adapter);

            return disconnected;
        }

        private static void Attach(CallemexIOStreamAdapter adapter)
        {
            lock (s_lock)
            {
                if (!s_adapters.Contains(adapter))
                {
                    s_adapters.Add(adapter);
                    adapter.Received += Adapter_Received;
                }
            }
        }

        private static void Detach(CallemexIOStreamAdapter adapter)
        {
            lock (s_lock)
            {
                if (s_adapters.Remove(adapter))
                    adapter.Received -= Adapter_Received;
            }
        }

        private static void Adapter_Received(CallemexIOStreamAdapter adapter, CALLEMEXMsg msg)
        {
            CALLEMEXReceivedHandler handler = IODemux;
            if (handler != null)
                handler(adapter, msg);
        }

        #endregion

        #region Devices

        /// <summary>
        /// Registers the device, hands it its stored settings, and connects it through a new,
        /// started adapter.
        /// </summary>
        private static void AddDevice(IPlugin plugin, ICallemexIOStream device)
        {
            PluginLibrary.Register(plugin, device);
            device.Initialize(new DeviceSettingsManager(plugin, device));

            CallemexIOStreamAdapter adapter = new CallemexIOStreamAdapter(device);
            lock (s_lock)
                s_devices.Add(adapter, plugin);
            Attach(adapter);
            adapter.Start();
            Connect(adapter);
        }

        private static void RemoveDevice(ICallemexIOStream device)
        {
            CallemexIOStreamAdapter adapter;
            lock (s_lock)
            {
                adapter = s_adapters.FirstOrDefault(a => a.Stream == device);
                if (adapter != null)
                    s_devices.Remove(adapter);
            }

            if (adapter != null)
            {
                try
                {
                    if (device.Connected)
                        Disconnect(adapter);
                }
                catch (Exception ex)
                {
                    ErrorHandler.Handle(ex, false);
                }
                Detach(adapter);
                adapter.Dispose();
            }

            PluginLibrary.Deregister(device);
            IDisposable disposable = device as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        /// <summary>
        /// Offers a newly plugged device to each plug-in; the one that takes it provides its
        /// stream.
        /// </summary>
        private static void USBManager_DeviceAdded(string devicePath)
        {
            foreach (IPlugin plugin in s_plugins)
            {
                try
                {
                    ICallemexIOStream device = plugin.DeviceAdded(devicePath);
                    if (device != null)
                        AddDevice(plugin, device);
                }
                catch (Exception ex)
                {
                    ErrorHandler.Handle(ex, false);
                }
            }
        }

        private static void USBManager_DeviceRemoved(string devicePath)
        {
            foreach (IPlugin plugin in s_plugins)
            {
                try
                {
                    ICallemexIOStream device = plugin.DeviceRemoved(devicePath);
                    if (device != null)
                        RemoveDevice(device);
                }
                catch (Exception ex)
                {
                    ErrorHandler.Handle(ex, false);
                }
            }
        }

        #endregion

        /// <summary>
        /// Hands a back-dated log reading on to be stored like any other reading, on the same
        /// adapter.
        /// </summary>
        private static void EventHandler_LogReadingReceived(CallemexIOStreamAdapter adapter, LogReading log)
        {
            EventHandler.Process(adapter, log);
        }
    }
}
