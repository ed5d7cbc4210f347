using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.Plugins;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.Engine
{
    /// <summary>
    /// The engine as Program.Main starts and stops it, with the test assembly's device plug-in
    /// found by Loader like any other.
    /// </summary>
    public class MonitoringEngineTests
    {
        internal static void WaitFor(Func<bool> condition, string what)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Starts the engine on a new database, runs the test, and always stops it.
        /// </summary>
        internal static void WithEngine(Action<TestDevicePlugin> test)
        {
            using (new TestDatabase())
            {
                MonitoringEngine.Start();
                try
                {
                    test(TestDevicePlugin.Current);
                }
                finally
                {
                    MonitoringEngine.Stop();
                }
            }
        }

        [Fact]
        public void StartConnectsEachDeviceThroughItsOwnAdapterAndStopReleasesThem()
        {
            TestDevicePlugin plugin = null;
            WithEngine(p =>
            {
                plugin = p;
                Assert.True(MonitoringEngine.Enabled);
                Assert.Contains(plugin, MonitoringEngine.Plugins);

                // The test's devices, beside those of the program's own plug-ins (the gateway's).
                CallemexIOStreamAdapter[] adapters = MonitoringEngine.Adapters.Where(a => a.Stream is TestStream).ToArray();
                Assert.Equal(plugin.Streams, adapters.Select(a => (TestStream)a.Stream).OrderBy(s => s.Name));
                Assert.All(plugin.Streams, s => Assert.True(s.Connected));

                // Each device is registered under its plug-in, with the settings each was given.
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Plugin row = db.Plugin.Single(pl => pl.Name == "Test");
                    Assert.Equal("<Settings />", row.Settings);
                    foreach (TestStream stream in plugin.Streams)
                    {
                        Device device = db.Device.Single(d => d.DeviceID == stream.Name);
                        Assert.Equal(row.ID, device.PluginID);
                        Assert.Equal(device.ID, stream.LookupID());
                    }
                }

                // The Devices tab's Disconnect and Connect keep the adapter.
                CallemexIOStreamAdapter first = adapters.Single(a => a.Stream == plugin.Streams[0]);
                Assert.True(MonitoringEngine.Disconnect(first));
                Assert.False(plugin.Streams[0].Connected);
                Assert.Contains(first, MonitoringEngine.Adapters);
                Assert.True(MonitoringEngine.Connect(first));
                Assert.True(plugin.Streams[0].Connected);
            });

            Assert.False(MonitoringEngine.Enabled);
            Assert.Empty(MonitoringEngine.Adapters);
            Assert.True(plugin.CleanedUp);
            Assert.All(plugin.Streams, s => Assert.False(s.Connected));
        }

        /// <summary>
        /// Puts a device-interface WM_DEVICECHANGE for path through USBManager.MsgProc, as
        /// MainForm's WndProc does; the name is in the characters the runtime marshals.
        /// </summary>
        private static void SendDeviceChange(int wParam, string path)
        {
            // \\?\HID#VID_TEST#1#{guid} is cleaned up by MsgProc to HID\VID_TEST\1.
            string name = @"\\?\" + path.Replace('\\', '#') + "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
            int size = 28 + 256 * 2;
            IntPtr buffer = Marshal.AllocHGlobal(size);
            IntPtr text = Marshal.StringToHGlobalAuto(name);
            try
            {
                Marshal.Copy(new byte[size], 0, buffer, size);
                // The header's size counts two bytes a character, after 32 bytes.
                Marshal.WriteInt32(buffer, 0, 32 + 2 * name.Length);
                Marshal.WriteInt32(buffer, 4, 5);
                byte[] chars = new byte[name.Length * Marshal.SystemDefaultCharSize];
                Marshal.Copy(text, chars, 0, chars.Length);
                Marshal.Copy(chars, 0, buffer + 28, chars.Length);
                Message m = Message.Create(IntPtr.Zero, 537, new IntPtr(wParam), buffer);
                USBManager.MsgProc(ref m);
            }
            finally
            {
                Marshal.FreeHGlobal(text);
                Marshal.FreeHGlobal(buffer);
            }
        }

        [Fact]
        public void PluggedDeviceIsConnectedAndUnpluggedOneReleased()
        {
            WithEngine(plugin =>
            {
                SendDeviceChange(0x8000, @"HID\VID_TEST\1");

                TestStream plugged = plugin.Streams.Single(s => s.Name == @"HID\VID_TEST\1");
                CallemexIOStreamAdapter adapter = MonitoringEngine.Adapters.Single(a => a.Stream == plugged);
                Assert.True(plugged.Connected);
                int deviceID = plugged.LookupID();

                SendDeviceChange(0x8004, @"HID\VID_TEST\1");

                Assert.DoesNotContain(adapter, MonitoringEngine.Adapters);
                Assert.False(plugged.Connected);
                Assert.True(plugged.Disposed);
                Assert.Null(PluginLibrary.LookupDevice(deviceID));
                Assert.Equal(2, MonitoringEngine.Adapters.Count(a => a.Stream is TestStream));
            });
        }
    }
}
