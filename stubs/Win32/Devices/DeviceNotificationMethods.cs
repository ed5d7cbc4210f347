// Stand-in for the Windows calls behind USB plug and unplug notices that USBManager makes: hid.dll's
// HidD_GetHidGuid and user32's RegisterDeviceNotification and UnregisterDeviceNotification.
// Windows is the host of these calls and is not rebuilt. Under Mono on Linux no WM_DEVICECHANGE
// message ever reaches a form, so this plain stand-in gives the HID interface class, accepts a
// window's registration with a handle of its own, takes that handle back, and sends no notice.
// It is compiled into JalviRen.exe (see 001_CALLEMEXJalviRen/JalviRen.csproj).
using System;
using System.Collections.Generic;

namespace CALLEMEX.JalviRen.Engine
{
    /// <summary>
    /// Stand-in for the hid/user32 functions that USBManager calls.
    /// </summary>
    internal static class DeviceNotificationMethods
    {
        /// <summary>
        /// The device interface class of HID devices (GUID_DEVINTERFACE_HID).
        /// </summary>
        private static readonly Guid HID_INTERFACE_CLASS = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");

        private static readonly HashSet<IntPtr> s_registrations = new HashSet<IntPtr>();
        private static long s_lastHandle;

        /// <summary>hid.dll HidD_GetHidGuid.</summary>
        internal static void HidD_GetHidGuid(ref Guid hidGuid)
        {
            hidGuid = HID_INTERFACE_CLASS;
        }

        /// <summary>user32 RegisterDeviceNotification: a new handle, or zero when there is no window.</summary>
        internal static IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr notificationFilter, int flags)
        {
            if (hRecipient == IntPtr.Zero || notificationFilter == IntPtr.Zero)
                return IntPtr.Zero;

            lock (s_registrations)
            {
                IntPtr handle = new IntPtr(++s_lastHandle);
                s_registrations.Add(handle);
                return handle;
            }
        }

        /// <summary>user32 UnregisterDeviceNotification: false for a handle not given out or already taken back.</summary>
        internal static bool UnregisterDeviceNotification(IntPtr handle)
        {
            lock (s_registrations)
                return s_registrations.Remove(handle);
        }
    }
}
