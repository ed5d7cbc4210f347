// Stand-in for the Windows calls behind USB plug and unplug notices that USBManager makes: hid.dll's
// HidD_GetHidGuid and user32's RegisterDeviceNotification and UnregisterDeviceNotification.
// Windows is the host of these calls and is not rebuilt. Under Mono on Linux no WM_DEVICECHANGE
// message ever reaches a form, so this plain stand-in gives the HID interface class, accepts a
// window's registration with a handle of its own and takes that handle back. While a window is
// registered it looks each second at the plugged-in stand-in dongles (the "*.dongle" files in
// $JALVIREN_USB_DIR that stubs/UsbHost lists) and, as Windows does for a HID interface, hands the
// window's WndProc a WM_DEVICECHANGE with DBT_DEVICEARRIVAL or DBT_DEVICEREMOVECOMPLETE and the
// interface's path for each dongle that came or went. No other device is noticed.
// It is compiled into JalviRen.exe (see CALLEMEX.JalviRen/JalviRen.csproj).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Engine
{
    /// <summary>
    /// Stand-in for the hid/user32 functions that USBManager calls.
    /// </summary>
    internal static class DeviceNotificationMethods
    {
        private const int WM_DEVICECHANGE = 0x0219, DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DBT_DEVICEARRIVAL = 0x8000, DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private static readonly TimeSpan SCAN_PERIOD = TimeSpan.FromSeconds(1);
        private static readonly MethodInfo s_wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// A registered window, the dongles it last heard of (interface path by file) and the
        /// timer that looks for changes.
        /// </summary>
        private class Registration
        {
            public IntPtr Window;
            public HashSet<string> Present;
            public System.Threading.Timer Timer;
        }

        /// <summary>
        /// The layout of a device interface notice, as USBManager reads it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private class DEV_BROADCAST_DEVICEINTERFACE_1
        {
            internal int dbcc_size;
            internal int dbcc_devicetype;
            internal int dbcc_reserved;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
            internal byte[] dbcc_classguid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            internal char[] dbcc_name;
        }

        private static readonly Dictionary<IntPtr, Registration> s_registrations = new Dictionary<IntPtr, Registration>();
        private static long s_lastHandle;

        /// <summary>hid.dll HidD_GetHidGuid.</summary>
        internal static void HidD_GetHidGuid(ref Guid hidGuid)
        {
            hidGuid = UsbHost.Hid.HidGuid;
        }

        /// <summary>user32 RegisterDeviceNotification: a new handle, or zero when there is no window.</summary>
        internal static IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr notificationFilter, int flags)
        {
            if (hRecipient == IntPtr.Zero || notificationFilter == IntPtr.Zero)
                return IntPtr.Zero;

            lock (s_registrations)
            {
                IntPtr handle = new IntPtr(++s_lastHandle);
                Registration registration = new Registration() { Window = hRecipient, Present = ListDongles() };
                registration.Timer = new System.Threading.Timer(Scan, registration, SCAN_PERIOD, SCAN_PERIOD);
                s_registrations.Add(handle, registration);
                return handle;
            }
        }

        /// <summary>user32 UnregisterDeviceNotification: false for a handle not given out or already taken back.</summary>
        internal static bool UnregisterDeviceNotification(IntPtr handle)
        {
            lock (s_registrations)
            {
                Registration registration;
                if (!s_registrations.TryGetValue(handle, out registration))
                    return false;
                registration.Timer.Dispose();
                return s_registrations.Remove(handle);
            }
        }

        /// <summary>
        /// Notifies the window of each dongle that came or went since the last look.
        /// </summary>
        private static void Scan(object state)
        {
            Registration registration = (Registration)state;
            // An exception would end the process from this timer's thread: a folder that has just
            // gone, or a window whose handle has, is looked at again on the next tick.
            lock (registration)
            {
                try
                {
                    HashSet<string> present = ListDongles();
                    foreach (string dongle in present)
                        if (!registration.Present.Contains(dongle))
                            Notify(registration.Window, DBT_DEVICEARRIVAL, dongle);
                    foreach (string dongle in registration.Present)
                        if (!present.Contains(dongle))
                            Notify(registration.Window, DBT_DEVICEREMOVECOMPLETE, dongle);
                    registration.Present = present;
                }
                catch (IOException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>
        /// The interface path of each plugged-in dongle: \\?\hid#vid_..&amp;pid_..#serial#{class}.
        /// </summary>
        private static HashSet<string> ListDongles()
        {
            return new HashSet<string>(UsbHost.Dongles.List().Select(dongle => dongle.InterfacePath));
        }

        /// <summary>
        /// Hands the window's WndProc, on its own thread, the notice for one interface.
        /// </summary>
        private static void Notify(IntPtr window, int eventType, string interfacePath)
        {
            Control target = Control.FromHandle(window);
            if (target == null || target.IsDisposed)
                return;
            target.BeginInvoke((MethodInvoker)delegate
            {
                DEV_BROADCAST_DEVICEINTERFACE_1 broadcast = new DEV_BROADCAST_DEVICEINTERFACE_1();
                // As Windows counts it: three ints, the class GUID and the name with its terminator.
                broadcast.dbcc_size = 28 + 2 * (interfacePath.Length + 1);
                broadcast.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
                broadcast.dbcc_classguid = UsbHost.Hid.HidGuid.ToByteArray();
                broadcast.dbcc_name = new char[255];
                interfacePath.CopyTo(0, broadcast.dbcc_name, 0, interfacePath.Length);
                IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(broadcast));
                try
                {
                    Marshal.StructureToPtr(broadcast, buffer, false);
                    s_wndProc.Invoke(target, new object[] { Message.Create(window, WM_DEVICECHANGE, new IntPtr(eventType), buffer) });
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
            });
        }
    }
}
