/*
 * Tracks HID device-interface and serial port arrivals and removals on Windows, using Win32 calls
 * in setupapi.dll and hid.dll and the DeviceNotificationMethods wrappers.
 * RegisterForUSBNotifications asks for HID-class interface notices to go to a window handle, and
 * the handle it returns is later passed to StopReceivingDeviceNotifications. MsgProc filters the
 * messages it is given down to device arrival and removal. GetDevicePath reads the device name
 * from the message's broadcast structure, and MsgProc then normalizes it and publishes it through
 * the static DeviceAdded and DeviceRemoved events. FindHIDDevices and FindDeviceFromGuid
 * separately list the paths of interfaces present at the time of the call.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Engine
{
    internal static class USBManager
    {
        /// <summary>
        /// Win32 values matching their names: broadcast device types, SetupDiGetClassDevs flags,
        /// the device change message, the window-handle recipient kind, and the two event codes
        /// MsgProc handles.
        /// </summary>
        private const int
            DBT_DEVTYP_PORT = 3,
            DBT_DEVTYP_DEVICEINTERFACE = 5,
            DIGCF_PRESENT = 2,
            DIGCF_DEVICEINTERFACE = 16,
            WM_DEVICECHANGE = 537,
            DEVICE_NOTIFY_WINDOW_HANDLE = 0,
            DBT_DEVICEARRIVAL = 32768,
            DBT_DEVICEREMOVECOMPLETE = 32772;

        /// <summary>
        /// Raised from MsgProc, on whichever thread calls it, with either a normalized HID instance
        /// path or a COM port name.
        /// </summary>
        internal static event System.Action<string> DeviceAdded;
        internal static event System.Action<string> DeviceRemoved;

        private static void HidD_GetHidGuid(ref Guid HidGuid) { DeviceNotificationMethods.HidD_GetHidGuid(ref HidGuid); }

        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_GetAttributes(SafeFileHandle HidDeviceObject, ref HIDD_ATTRIBUTES Attributes);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiGetDeviceInterfaceDetail(
            IntPtr DeviceInfoSet,
            ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,
            IntPtr DeviceInterfaceDetailData,
            int DeviceInterfaceDetailDataSize,
            ref int RequiredSize,
            IntPtr DeviceInfoData
        );

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInterfaces(
            IntPtr DeviceInfoSet,
            IntPtr DeviceInfoData,
            ref Guid InterfaceClassGuid,
            Int32 MemberIndex,
            ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData
        );

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(
            ref Guid ClassGuid,
            IntPtr Enumerator,
            IntPtr hwndParent,
            Int32 Flags
        );

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern int SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        private static IntPtr RegisterDeviceNotification(
            IntPtr hRecipient,
            IntPtr NotificationFilter,
            Int32 Flags
        ) { return DeviceNotificationMethods.RegisterDeviceNotification(hRecipient, NotificationFilter, Flags); }

        private static bool UnregisterDeviceNotification(IntPtr Handle) { return DeviceNotificationMethods.UnregisterDeviceNotification(Handle); }

        /// <summary>
        /// Filter used only for registration, where the fixed part and the class GUID matter. Its
        /// single short name field keeps Marshal.SizeOf close to the native size written into
        /// dbcc_size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class DEV_BROADCAST_DEVICEINTERFACE
        {
            internal int dbcc_size;
            internal int dbcc_devicetype;
            internal int dbcc_reserved;
            internal Guid dbcc_classguid;
            internal short dbcc_name;
        }

        /// <summary>
        /// Common header read first from a message's LParam to learn the device type and total size
        /// before reading a typed structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class DEV_BROADCAST_HDR
        {
            internal int dbch_size;
            internal int dbch_devicetype;
            internal int dbch_reserved;
        }

        /// <summary>
        /// Layout for reading device-interface broadcasts: the class GUID as 16 raw bytes and room
        /// for up to 255 name characters, of which GetDevicePath keeps only the length derived from
        /// the header.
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

        /// <summary>
        /// Layout for reading serial port broadcasts: the header followed by a name of up to 255
        /// characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private class DEV_BROADCAST_PORT
        {
            internal int dbcp_size;
            internal int dbcp_devicetype;
            internal int dbcp_reserved;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            internal char[] dbcp_name;
        }

        private struct HIDD_ATTRIBUTES
        {
            internal Int32 Size;
            internal UInt16 VendorID;
            internal UInt16 ProductID;
            internal UInt16 VersionNumber;
        }

        //Stores information about a device interface.
        private struct SP_DEVICE_INTERFACE_DATA
        {
            internal Int32 cbSize;
            internal Guid InterfaceClassGuid;
            internal Int32 Flags;
            internal IntPtr Reserved;
        }

        /// <summary>
        /// Returns the device name carried by a device change message, or null for device types
        /// other than interface and port. The length comes from the header's dbch_size, assuming
        /// 2-byte characters. For an interface it is (size − 32) / 2, so 132 bytes yield 50
        /// characters. For a port, the 12 header bytes and the terminator are dropped, so 22 bytes
        /// give (22 − 12) / 2 − 1 = 4 characters, as in COM3.
        /// </summary>
        internal static string GetDevicePath(Message m)
        {
            Int32 stringSize;

            string serialPort = null;

            try
            {
                DEV_BROADCAST_DEVICEINTERFACE_1 DevBroadcast = new DEV_BROADCAST_DEVICEINTERFACE_1();
                DEV_BROADCAST_PORT PortBroadcast = new DEV_BROADCAST_PORT();

                DEV_BROADCAST_HDR Header = new DEV_BROADCAST_HDR();

                // Only the header is read here; the full structure is read once its type is known.
                Marshal.PtrToStructure(m.LParam, Header);

                if (Header.dbch_devicetype == DBT_DEVTYP_DEVICEINTERFACE)
                {
                    stringSize = Convert.ToInt32((Header.dbch_size - 32) / 2);

                    DevBroadcast.dbcc_name = new char[stringSize + 1];

                    Marshal.PtrToStructure(m.LParam, DevBroadcast);
                    serialPort = new string(DevBroadcast.dbcc_name, 0, stringSize);
                }
                else if (Header.dbch_devicetype == DBT_DEVTYP_PORT)
                {
                    //	Structure with information for serial port.
                    stringSize = Convert.ToInt32((Header.dbch_size - 12) / 2) - 1;
                    PortBroadcast.dbcp_name = new char[stringSize];

                    Marshal.PtrToStructure(m.LParam, PortBroadcast);
                    serialPort = new string(PortBroadcast.dbcp_name, 0, stringSize);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return serialPort;
        }

        /// <summary>
        /// Writes the path of each present interface of the given class into devicePathName at its
        /// enumeration index, and returns true if at least one was found. The caller's array must
        /// already have enough slots, since an index past its end throws. Enumeration stops at the
        /// first index SetupDiEnumDeviceInterfaces rejects. The device information set and any
        /// leftover detail buffer are released in finally.
        /// </summary>
        internal static bool FindDeviceFromGuid(Guid myGuid, ref string[] devicePathName)
        {
            Int32 bufferSize = 0;
            IntPtr detailDataBuffer = IntPtr.Zero;
            bool dataFound;
            IntPtr deviceInfoSet = default(IntPtr);
            bool lastDevice = false;
            Int32 memberIndex = 0;
            SP_DEVICE_INTERFACE_DATA mydeviceInterfaceData = new SP_DEVICE_INTERFACE_DATA();

            try
            {
                //            Get a handle to a device information set (here, for a particular device interface class).
                deviceInfoSet = SetupDiGetClassDevs(ref myGuid, IntPtr.Zero, IntPtr.Zero, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE);
                dataFound = false;
                memberIndex = 0;
                // cbSize must hold the structure's own size before enumeration, or the API rejects
                // the call.
                mydeviceInterfaceData.cbSize = Marshal.SizeOf(mydeviceInterfaceData);

                do
                {
                    //	Get information about the next device interface in the list for the specified device type.
                    if (!SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref myGuid, memberIndex, ref mydeviceInterfaceData))
                    {
                        lastDevice = true;
                    }
                    else
                    {
                        int RequiredSize = 0;
                        // This first call, with no buffer, only reports the byte size the detail
                        // structure needs.
                        SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref mydeviceInterfaceData, IntPtr.Zero, 0, ref RequiredSize, IntPtr.Zero);
                        bufferSize = RequiredSize;

                        detailDataBuffer = Marshal.AllocHGlobal(bufferSize);

                        // The detail structure's cbSize is its fixed native size, not the buffer
                        // length. That is a 4-byte field plus one character, padded to 8 in a
                        // 64-bit process.
                        Marshal.WriteInt32(detailDataBuffer, (IntPtr.Size == 4) ? (4 + Marshal.SystemDefaultCharSize) : 8); // cbSize, the size, in bytes, of the SP_INTERFACE_DEVICE_INFORMATION structure

                        SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref mydeviceInterfaceData, detailDataBuffer, bufferSize, ref bufferSize, IntPtr.Zero);
                        // The path text starts right after the 4-byte cbSize field.
                        IntPtr pDevicePathName = new IntPtr(detailDataBuffer.ToInt64() + 4);

                        devicePathName[memberIndex] = Marshal.PtrToStringAuto(pDevicePathName);
                        // The buffer is freed and zeroed for each interface, so finally frees only
                        // one left behind by an exception.
                        Marshal.FreeHGlobal(detailDataBuffer);
                        detailDataBuffer = IntPtr.Zero;
                        dataFound = true;
                    }

                    memberIndex += 1;
                }
                while (!((lastDevice == true)));

                return dataFound;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (detailDataBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(detailDataBuffer);
                if (deviceInfoSet != IntPtr.Zero)
                    SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
        }

        /// <summary>
        /// Fills devicePathName with the paths of present HID interfaces, looked up through the HID
        /// class GUID.
        /// </summary>
        internal static bool FindHIDDevices(ref string[] devicePathName)
        {
            Guid hidGuid = new Guid();

            HidD_GetHidGuid(ref hidGuid);

            return FindDeviceFromGuid(hidGuid, ref devicePathName);
        }

        /// <summary>
        /// Builds a HID-class interface filter in unmanaged memory and registers the window for its
        /// device change messages. The notification handle comes back through
        /// deviceNotificationHandle, and the method returns false when registration yields a zero
        /// handle. The filter buffer is freed in finally, after the call has used it.
        /// </summary>
        internal static bool RegisterForUSBNotifications(IntPtr formHandle, ref IntPtr deviceNotificationHandle)
        {
            DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new DEV_BROADCAST_DEVICEINTERFACE();
            IntPtr devBroadcastDeviceInterfaceBuffer = IntPtr.Zero;
            Int32 size = 0;

            try
            {
                size = Marshal.SizeOf(devBroadcastDeviceInterface);
                devBroadcastDeviceInterface.dbcc_size = size;
                devBroadcastDeviceInterface.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
                devBroadcastDeviceInterface.dbcc_reserved = 0;

                HidD_GetHidGuid(ref devBroadcastDeviceInterface.dbcc_classguid);
                devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);

                deviceNotificationHandle = RegisterDeviceNotification(formHandle, devBroadcastDeviceInterfaceBuffer, DEVICE_NOTIFY_WINDOW_HANDLE);
                Marshal.PtrToStructure(devBroadcastDeviceInterfaceBuffer, devBroadcastDeviceInterface);

                if (deviceNotificationHandle == IntPtr.Zero)
                    return false;
                else
                    return true;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (devBroadcastDeviceInterfaceBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(devBroadcastDeviceInterfaceBuffer);
            }
        }

        /// <summary>
        /// Ends notifications for a handle obtained from RegisterForUSBNotifications; the
        /// unregister call's result is not returned.
        /// </summary>
        internal static void StopReceivingDeviceNotifications(IntPtr deviceNotificationHandle)
        {
            try
            {
                UnregisterDeviceNotification(deviceNotificationHandle);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Matches paths starting with \\?\ and splits them at the last '#'. Group 1 is everything
        /// before it and group 2 is the interface-class part after it.
        /// </summary>
        private static Regex HIDdevicePathCleanup = new Regex(@"^\\\\\?\\(.*)#(.*?)$");
        /// <summary>
        /// Accepts COM followed by a number without a leading zero: COM3 and COM12 match, while
        /// COM0 and COM03 do not.
        /// </summary>
        private static Regex regPort = new Regex("^COM[1-9][0-9]*$");

        /// <summary>
        /// Must be given the window's messages; everything except device arrival and
        /// removal-complete is ignored.
        /// </summary>
        internal static void MsgProc(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                Int32 wParamInt = m.WParam.ToInt32();
                switch (wParamInt)
                {
                    default:
                        break;
                    case DBT_DEVICEARRIVAL:
                    case DBT_DEVICEREMOVECOMPLETE:
                        {
                            // A null or empty name, which comes from broadcast types other than
                            // interface or port, ends handling without an event.
                            string serialPort = GetDevicePath(m);
                            if (!string.IsNullOrEmpty(serialPort))
                            {
                                Match hidDevicePath = HIDdevicePathCleanup.Match(serialPort);
                                bool signal = false;

                                // A HID path becomes an instance path. For example,
                                // \\?\HID#VID_1234&PID_5678#7&abc&0&0000#{guid} keeps the text
                                // before the last '#', turns each '#' into '\' and upper-cases it,
                                // giving HID\VID_1234&PID_5678\7&ABC&0&0000. Other names raise
                                // events only when they look like a COM port.
                                if (hidDevicePath.Success)
                                {
                                    serialPort = hidDevicePath.Groups[1].Value;
                                    serialPort = serialPort.Replace('#', '\\').ToUpper();
                                    signal = true;
                                }
                                else if (regPort.IsMatch(serialPort))
                                    signal = true;

                                if (signal)
                                {
                                    // The same WParam picks which event fires, and each event is
                                    // checked for subscribers before it is invoked.
                                    switch (m.WParam.ToInt32())
                                    {
                                        default:
                                            break;
                                        case DBT_DEVICEARRIVAL:
                                            if (DeviceAdded != null)
                                                DeviceAdded(serialPort);
                                            break;
                                        case DBT_DEVICEREMOVECOMPLETE:
                                            if (DeviceRemoved != null)
                                                DeviceRemoved(serialPort);
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}
