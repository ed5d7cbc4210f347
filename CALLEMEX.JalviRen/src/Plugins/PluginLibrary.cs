/*
 * Keeps two-way in-memory maps between plugins and devices and the integer IDs of their database
 * rows. Init must run first, since it creates the dictionaries. Register finds a plugin's row by
 * Name, or a device's row by its plugin ID and Name, and inserts the row if none exists. It then
 * maps the object to that row's ID, so the same name gets the same ID on every run. The Lookup
 * methods translate in either direction.
 */
using System.Collections.Generic;
using System.Linq;

using CALLEMEX.IO;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.Plugins
{
    static class PluginLibrary
    {
        #region Mappings between Plugins and IDs

        private static Dictionary<int, IPlugin> idToPlugin;
        private static Dictionary<IPlugin, int> pluginToId;

        /// <summary>
        /// Creating new dictionaries drops every existing mapping; both directions are rebuilt
        /// together so they stay in step.
        /// </summary>
        internal static void Init()
        {
            idToPlugin = new Dictionary<int, IPlugin>();
            pluginToId = new Dictionary<IPlugin, int>();

            idToDevice = new Dictionary<int, ICallemexIOStream>();
            deviceToId = new Dictionary<ICallemexIOStream, int>();
        }

        /// <summary>
        /// Throws KeyNotFoundException from LookupID if the device was never registered; the
        /// database row is left in place.
        /// </summary>
        internal static void Deregister(ICallemexIOStream device)
        {
            int deviceID = LookupID(device);
            deviceToId.Remove(device);
            idToDevice.Remove(deviceID);
        }

        /// <summary>
        /// The indexer throws for an unregistered plugin, whereas LookupPlugin returns null for an
        /// unknown ID.
        /// </summary>
        internal static int LookupID(IPlugin plugin)
        {
            return pluginToId[plugin];
        }

        internal static IPlugin LookupPlugin(int id)
        {
            IPlugin plugin = null;
            idToPlugin.TryGetValue(id, out plugin);
            return plugin;
        }

        #endregion

        #region Mappings between devices and ids

        private static Dictionary<int, ICallemexIOStream> idToDevice;
        private static Dictionary<ICallemexIOStream, int> deviceToId;

        /// <summary>
        /// Declared as an extension method, so it can be called as device.LookupID().
        /// </summary>
        internal static int LookupID(this ICallemexIOStream device)
        {
            return deviceToId[device];
        }

        internal static ICallemexIOStream LookupDevice(int id)
        {
            ICallemexIOStream device = null;
            idToDevice.TryGetValue(id, out device);
            return device;
        }

        #endregion

        /// <summary>
        /// SingleOrDefault throws if more than one row has this name. A new row is submitted before
        /// pl.ID is read, so the ID comes from the stored row. Registering the same plugin twice
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        internal static int Register(IPlugin plugin)
        {
            int id = 0;

            using (JalvirenDataContext dc = Database.CreateDataContext())
            {
                Plugin pl = dc.Plugin.SingleOrDefault(p => p.Name == plugin.Name);
                
                //if the plugin isn't in the database, add it
                if (pl == null)
                {
                    pl = new Plugin();
                    pl.Name = plugin.Name;
                    pl.Settings = null;  //leave settings to null for now
                    dc.Plugin.InsertOnSubmit(pl);
                    dc.SubmitChanges();
                }
                
                id = pl.ID;

                //add it to the mappings
                idToPlugin.Add(id, plugin);
                pluginToId.Add(plugin, id);
            }

            return id;
        }

        /// <summary>
        /// The plugin must already be registered, or the pluginToId indexer throws. The row is
        /// matched on plugin ID plus DeviceID, which holds the device's Name, so equal names under
        /// different plugins get separate rows.
        /// </summary>
        internal static int Register(IPlugin plugin, ICallemexIOStream device)
        {
            int id = 0;

            int pluginID = pluginToId[plugin];

            using (JalvirenDataContext dc = Database.CreateDataContext())
            {
                Device dev = dc.Device.SingleOrDefault(d => d.PluginID == pluginID && d.DeviceID == device.Name);

                //if the device isn't in the database, add it
                if (dev == null)
                {
                    dev = new Device();
                    dev.Name = device.Name;
                    dev.PluginID = pluginID;
                    dev.Settings = null; //not settings for now
                    dev.DeviceID = device.Name; //set our unique id to the device's unique id
                    dc.Device.InsertOnSubmit(dev);
                    dc.SubmitChanges();
                }

                id = dev.ID;

                //add it to the mappings
                idToDevice.Add(id, device);
                deviceToId.Add(device, id);
            }

            return id;
        }
    }
}
