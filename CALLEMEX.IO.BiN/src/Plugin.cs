/*
 * Exposes the BiN dongles to the host as I/O streams. It keeps one BiN per plugged-in dongle,
 * builds the list from BiN.GetDevices at construction, and keeps it in step as device
 * notifications arrive. DeviceAdded builds a stream only for a path that has the dongle's
 * vendor/product pair and is found again in a fresh device listing. DeviceRemoved asks each stream
 * whether the path is its own. Cleanup disconnects and disposes every stream and then drops the
 * list, so it must be the last call.
 */
namespace CALLEMEX.IO.BiN
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class Plugin : IPlugin
    {
        /// <summary>
        /// Holds one entry per dongle. GetDevices hands out a copy, so callers cannot change this
        /// list.
        /// </summary>
        private List<BiN> streams;
        private ISettingsManager settingsManager;
        /// <summary>
        /// Either the document taken from the settings manager, or one built by InitializeSettings
        /// and handed back to it.
        /// </summary>
        private XmlDocument settings;
        
        public Plugin()
        {
            // Creates one BiN per dongle present at load. None are connected yet.
            IEnumerator<DevInterface> enumerator = BiN.GetDevices().GetEnumerator();
            try
            {
                this.streams = new List<BiN>();
                while (enumerator.MoveNext())
                {
                    BiN item = new BiN(enumerator.Current);
                    this.streams.Add(item);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }

        /// <summary>
        /// Takes the streams off the front one at a time, disconnecting each before disposing it.
        /// Afterwards streams is null, so GetDevices and DeviceRemoved would throw.
        /// </summary>
        public virtual void Cleanup()
        {
            if (this.streams.Count > 0)
            {
                do
                {
                    BiN key = this.streams[0];
                    key.Disconnect();
                    if (key != null)
                    {
                        key.Dispose();
                    }
                    this.streams.RemoveAt(0);
                }
                while (this.streams.Count > 0);
            }
            IDisposable disposable = this.streams as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            this.streams = null;
        }

        /// <summary>
        /// Returns the new stream, or null when the path lacks the vendor/product pair or no
        /// present dongle has that device path. In either null case nothing is added.
        /// </summary>
        public virtual ICallemexIOStream DeviceAdded(string devicePath)
        {
            int index;
            BiN item = null;
            // Only paths with this USB vendor/product pair are considered. The match ignores
            // case, like the path comparison below.
            if (devicePath.IndexOf("VID_04D8&PID_FE5B", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                List<DevInterface> list = (List<DevInterface>) BiN.GetDevices();
                index = 0;
                if (item == null)
                {
                    while (index < list.Count)
                    {
                        // The device list is re-enumerated so the new BiN gets the interface
                        // path that matches this device path.
                        if (devicePath.Equals(list[index].DevicePath, StringComparison.OrdinalIgnoreCase))
                        {
                            item = new BiN(list[index]);
                            this.streams.Add(item);
                        }
                        index++;
                        // Stopping at the first match means a call adds at most one stream.
                        if (item != null)
                        {
                            break;
                        }
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Removes and returns the first stream whose BiN.DeviceRemoved claims the path, or returns
        /// null. The stream is returned as it is, neither disconnected nor disposed here.
        /// </summary>
        public virtual ICallemexIOStream DeviceRemoved(string devicePath)
        {
            int index;
            BiN item = null;
            index = 0;
            if (item == null)
            {
                while (index < this.streams.Count)
                {
                    if (this.streams[index].DeviceRemoved(devicePath))
                    {
                        item = this.streams[index];
                        this.streams.RemoveAt(index);
                    }
                    index++;
                    if (item != null)
                    {
                        break;
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Returns a snapshot array, so later adds and removals do not change what a caller holds.
        /// </summary>
        public virtual IEnumerable<ICallemexIOStream> GetDevices()
        {
            return this.streams.ToArray();
        }

        /// <summary>
        /// Keeps the manager's document when it has one. Otherwise it builds an empty one and
        /// stores it back on the manager, so both refer to the same document.
        /// </summary>
        public virtual void Initialize(ISettingsManager settingsManager)
        {
            this.settingsManager = settingsManager;
            this.settings = settingsManager.Settings;
            if (this.settings == null)
            {
                this.InitializeSettings();
                settingsManager.Settings = this.settings;
            }
        }

        /// <summary>
        /// The new document has only an empty Settings root element.
        /// </summary>
        private void InitializeSettings()
        {
            XmlDocument document = new XmlDocument();
            this.settings = document;
            XmlElement newChild = document.CreateElement("Settings");
            this.settings.AppendChild(newChild);
        }

        public virtual string Name
        {
            get
            {
                return "BiN";
            }
        }
    }
}
