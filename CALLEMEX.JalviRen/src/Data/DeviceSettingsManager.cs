/*
 * Stores a device's settings as XML text in a database row. The constructor finds or inserts a
 * Plugin row by plugin name, then a Device row under it keyed by the device name, and keeps only
 * that device row's ID. Settings reads or writes that one row through a fresh data context on each
 * access.
 */
using Sharp = CALLEMEX.IO.ICallemexIOStream;
using System.Xml;
using System.Linq;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.Data
{
    public class DeviceSettingsManager
        : ISettingsManager
    {
        public DeviceSettingsManager(CALLEMEX.IO.IPlugin plugin, Sharp device)
        {
            int pluginID = 0;
            using (JalvirenDataContext context = Database.CreateDataContext())
            {
                // SingleOrDefault returns null when no plugin has this name and throws if several
                // do.
                Plugin dbPlugin = context.Plugin.SingleOrDefault(p => p.Name == plugin.Name);
                if (dbPlugin == null)
                {
                    dbPlugin = new Plugin();
                    dbPlugin.Name = plugin.Name;
                    context.Plugin.InsertOnSubmit(dbPlugin);
                    // Submitted at once so the new plugin row exists before a device is tied to
                    // its ID.
                    context.SubmitChanges();
                }
                pluginID = dbPlugin.ID;

                // Matched on DeviceID, which is set to the device name when the row is created
                // below.
                Device dbDevice = dbPlugin.Device.SingleOrDefault(d => d.DeviceID == device.Name) ;
                if (dbDevice == null)
                {
                    dbDevice = new Device();
                    dbDevice.Name = device.Name;
                    dbDevice.DeviceID = device.Name;
                    dbDevice.PluginID = pluginID;
                    context.Device.InsertOnSubmit(dbDevice);
                    context.SubmitChanges();
                }
                deviceID = dbDevice.ID;
            }
        }

        private int deviceID;

        public XmlDocument Settings
        {
            get
            {
                string deviceSettings = null;
                using (JalvirenDataContext context = Database.CreateDataContext())
                    deviceSettings = context.Device.Where(d => d.ID == deviceID).Single().Settings;
                XmlDocument doc = null;
                // Null or empty text, like XML that fails to parse, yields null rather than an
                // empty document.
                if (!string.IsNullOrEmpty(deviceSettings))
                {
                    doc = new XmlDocument();
                    try
                    {
                        doc.LoadXml(deviceSettings);
                    }
                    catch (XmlException)
                    {
                        doc = null;
                    }
                }
                return doc;
            }
            set
            {
                using (JalvirenDataContext context = Database.CreateDataContext())
                {
                    context.Device.Where(d => d.ID == deviceID).Single().Settings = value.OuterXml;
                    context.SubmitChanges();
                }
            }
        }
    }
}
