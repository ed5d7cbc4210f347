namespace CALLEMEX.IO.WiKey
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Threading;
    using UsbHost;

    /// <summary>
    /// The device side of the stream: finding the dongles, opening one, and moving HID reports.
    /// Every report is REPORT_LENGTH bytes: the report ID (0) at offset 0, the command code at 1,
    /// the node ID at 2 to 5, the payload length at 6 and the payload from 7, as the message classes
    /// read and write them.
    /// </summary>
    public partial class WiKey
    {
        /// <summary>
        /// The USB vendor and product IDs of the dongle, as they appear in a device path.
        /// </summary>
        private const string DEVICE_ID = "VID_04D8&PID_FE5A";
        private const int REPORT_LENGTH = 65;

        /// <summary>
        /// Tells the dongle that the host is connected (payload 1) or leaving (payload 0); while
        /// connected it passes on what its nodes send by themselves.
        /// </summary>
        private const byte CONNECT_COMMAND = 0x70;

        /// <summary>
        /// How long one read waits before the read thread checks whether it should stop.
        /// </summary>
        private const uint READ_WAIT_MS = 100;
        private const uint WRITE_WAIT_MS = 1000;

        /// <summary>
        /// Lists the WiKey dongles that are plugged in: the device instance ID as DevicePath (the
        /// form that device notifications carry) and the path to open as InterfacePath.
        /// </summary>
        public static unsafe List<DevInterface> GetDevices()
        {
            List<DevInterface> list = new List<DevInterface>();
            Guid hidGuid;
            Hid.HidD_GetHidGuid(&hidGuid);
            void* deviceInfoSet = SetupApi.SetupDiGetClassDevsW(&hidGuid, null, null, SetupApi.DIGCF_PRESENT | SetupApi.DIGCF_DEVICEINTERFACE);
            if (deviceInfoSet == Kernel32.INVALID_HANDLE_VALUE)
            {
                return list;
            }
            SP_DEVICE_INTERFACE_DATA interfaceData = new SP_DEVICE_INTERFACE_DATA();
            interfaceData.cbSize = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA));
            for (int index = 0; SetupApi.SetupDiEnumDeviceInterfaces(deviceInfoSet, null, &hidGuid, index, &interfaceData) != 0; index++)
            {
                int size = 0;
                SetupApi.SetupDiGetDeviceInterfaceDetailW(deviceInfoSet, &interfaceData, null, 0, &size, null);
                IntPtr detail = Marshal.AllocHGlobal(size);
                try
                {
                    // cbSize of SP_DEVICE_INTERFACE_DETAIL_DATA_W: 8 on 64-bit, 6 on 32-bit.
                    *(int*)detail = (IntPtr.Size == 8) ? 8 : 6;
                    SP_DEVINFO_DATA devInfo = new SP_DEVINFO_DATA();
                    devInfo.cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
                    if (SetupApi.SetupDiGetDeviceInterfaceDetailW(deviceInfoSet, &interfaceData, (void*)detail, size, &size, &devInfo) == 0)
                    {
                        continue;
                    }
                    string interfacePath = new string((char*)((byte*)detail + 4));
                    char* instanceId = stackalloc char[256];
                    if (SetupApi.SetupDiGetDeviceInstanceIdW(deviceInfoSet, &devInfo, instanceId, 256, null) == 0)
                    {
                        continue;
                    }
                    string devicePath = new string(instanceId).ToUpperInvariant();
                    if (devicePath.Contains(DEVICE_ID))
                    {
                        list.Add(new DevInterface(devicePath, interfacePath));
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(detail);
                }
            }
            SetupApi.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            return list;
        }

        /// <summary>
        /// Opens the dongle and starts the read, write and time-out threads. Returns false when
        /// the dongle cannot be opened.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        private unsafe bool openIO()
        {
            this.m_handle = Kernel32.CreateFileW(this.interfacePath, Kernel32.GENERIC_READ | Kernel32.GENERIC_WRITE, Kernel32.FILE_SHARE_READ | Kernel32.FILE_SHARE_WRITE, null, Kernel32.OPEN_EXISTING, Kernel32.FILE_FLAG_OVERLAPPED, null);
            if (this.m_handle == Kernel32.INVALID_HANDLE_VALUE)
            {
                Trace.WriteLine("Could not open " + this.interfacePath, "WiKey");
                return false;
            }
            this.startIOProc();
            return true;
        }

        /// <summary>
        /// Reads one report, waiting at most READ_WAIT_MS, and hands it on.
        /// </summary>
        private unsafe void readUSB()
        {
            byte* report = stackalloc byte[REPORT_LENGTH];
            OVERLAPPED overlapped = new OVERLAPPED();
            overlapped.hEvent = this.m_handleReadEvent;
            uint read = 0;
            if (Kernel32.ReadFile(this.m_handle, report, REPORT_LENGTH, &read, &overlapped) == 0)
            {
                if (Kernel32.GetLastError() != Kernel32.ERROR_IO_PENDING)
                {
                    // The dongle is gone; the device notification removes this stream.
                    Thread.Sleep((int)READ_WAIT_MS);
                    return;
                }
                if (Kernel32.WaitForSingleObject(this.m_handleReadEvent, READ_WAIT_MS) != Kernel32.WAIT_OBJECT_0)
                {
                    // The report buffer lives on this stack, so the read is cancelled and finished
                    // before leaving; a report that came in before the cancel took hold is kept.
                    Kernel32.CancelIo(this.m_handle);
                    if (Kernel32.GetOverlappedResult(this.m_handle, &overlapped, &read, 1) == 0)
                    {
                        return;
                    }
                }
                if (Kernel32.GetOverlappedResult(this.m_handle, &overlapped, &read, 0) == 0)
                {
                    return;
                }
            }
            if (read >= 7)
            {
                this.handleReport(report);
            }
        }

        /// <summary>
        /// Completes the request that a report answers, adds a broadcast reply to the broadcast
        /// in flight, or turns a report a node sent by itself into a message on the inbound queue.
        /// </summary>
        private unsafe void handleReport(byte* report)
        {
            CommandType code = (CommandType) report[1];
            uint node = Module1.GetUnsigned(report, 2);
            PendingMsg pending = null;
            Monitor.Enter(this.m_pendingUni);
            // A request sent to ID 0, the dongle itself before its ID is known, is answered under
            // the dongle's own ID.
            if ((this.m_pendingUni.TryGetValue(node, out pending) && (pending.Message.GetCommandCode() == code)) || (this.m_pendingUni.TryGetValue(0, out pending) && (pending.Message.GetCommandCode() == code)))
            {
                this.m_pendingUni.Remove(pending.Message.Recipient);
            }
            else
            {
                pending = null;
                if ((this.m_pendingBcast != null) && (this.m_pendingBcast.Message.GetCommandCode() == code))
                {
                    ((CALLEMEXBroadcastMsg) this.m_pendingBcast.Message).Read(node, report);
                    Monitor.Exit(this.m_pendingUni);
                    return;
                }
            }
            Monitor.Exit(this.m_pendingUni);
            if (pending != null)
            {
                pending.Message.Read(report);
                pending.Message.Received = DateTime.UtcNow;
                if (pending.Blocking)
                {
                    pending.WaitHandle.Set();
                }
                else
                {
                    this.enqueue(pending.Message);
                }
                return;
            }
            CALLEMEXMsg msg = createMessage(code, node, report);
            if (msg == null)
            {
                Debug.WriteLine("WiKey: unexpected report " + code + " from " + node);
                return;
            }
            msg.Read(report);
            msg.Received = DateTime.UtcNow;
            CALLEMEXQueryMsg query = msg as CALLEMEXQueryMsg;
            if (query == null)
            {
                this.enqueue(msg);
                return;
            }
            // A node's own request is answered at once: the time, or its mailbox command from the
            // network provider.
            NwkCmdReqMsg request = query as NwkCmdReqMsg;
            if ((request != null) && (this.networkProviderField != null))
            {
                this.networkProviderField(request);
            }
            this.Send(query);
        }

        /// <summary>
        /// The message for a report that a node sends by itself, or null.
        /// </summary>
        private static unsafe CALLEMEXMsg createMessage(CommandType code, uint node, byte* report)
        {
            switch (code)
            {
                case CommandType.AutonomousReading:
                    // The timestamped form carries the node's clock after the polarity.
                    if (report[6] >= 10)
                    {
                        return new UsbAutonomousReadingoTSMsg(node);
                    }
                    return new UsbAutonomousReadingoMsg(node);
                case CommandType.LogHeader:
                    return new UsbLogHeaderMsg(node);
                case CommandType.LogReadingo:
                    return new UsbLogReadingoMsg(node);
                case CommandType.StartLog:
                    return new UsbStartLogMsg(node);
                case CommandType.EndLog:
                    return new UsbEndLogMsg(node);
                case CommandType.EnterDiagnostics:
                    return new UsbEnterDiagnosticsMsg(node);
                case CommandType.TimerChanged:
                    return new UsbTimerChangedMsg(node);
                case CommandType.SyncTime:
                    return new UsbSyncTimeMsg(node);
                case CommandType.NwkCmdReq:
                    return new UsbNwkCmdReqMsg(node);
            }
            return null;
        }

        private void enqueue(CALLEMEXMsg msg)
        {
            Monitor.Enter(this.m_inQueue);
            this.m_inQueue.Enqueue(msg);
            Monitor.Pulse(this.m_inQueue);
            Monitor.Exit(this.m_inQueue);
        }

        /// <summary>
        /// Writes the message as one report. The command code goes in first, so the message's
        /// Write lays out the rest.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        private unsafe bool sendMessage(CALLEMEXMsg msg)
        {
            byte* report = stackalloc byte[REPORT_LENGTH];
            for (int i = 0; i < REPORT_LENGTH; i++)
            {
                report[i] = 0;
            }
            report[1] = (byte) msg.GetCommandCode();
            msg.Write(report);
            return this.writeReport(report);
        }

        /// <summary>
        /// Tells the dongle whether the host is connected. Reports are written under the lock of
        /// m_pendingUni, as writeUSB writes them, so the two never share the write event.
        /// </summary>
        private unsafe void sendConnect([MarshalAs(UnmanagedType.I1)] bool connected)
        {
            byte* report = stackalloc byte[REPORT_LENGTH];
            for (int i = 0; i < REPORT_LENGTH; i++)
            {
                report[i] = 0;
            }
            report[1] = CONNECT_COMMAND;
            report[6] = 1;
            report[7] = (byte) (connected ? 1 : 0);
            Monitor.Enter(this.m_pendingUni);
            try
            {
                if (!this.writeReport(report))
                {
                    Debug.WriteLine("WiKey: could not send the connect notice");
                }
            }
            finally
            {
                Monitor.Exit(this.m_pendingUni);
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        private unsafe bool writeReport(byte* report)
        {
            OVERLAPPED overlapped = new OVERLAPPED();
            overlapped.hEvent = this.m_handleWriteEvent;
            uint written = 0;
            if (Kernel32.WriteFile(this.m_handle, report, REPORT_LENGTH, &written, &overlapped) == 0)
            {
                if (Kernel32.GetLastError() != Kernel32.ERROR_IO_PENDING)
                {
                    return false;
                }
                if (Kernel32.WaitForSingleObject(this.m_handleWriteEvent, WRITE_WAIT_MS) != Kernel32.WAIT_OBJECT_0)
                {
                    Kernel32.CancelIo(this.m_handle);
                    Kernel32.GetOverlappedResult(this.m_handle, &overlapped, &written, 1);
                    return false;
                }
                if (Kernel32.GetOverlappedResult(this.m_handle, &overlapped, &written, 0) == 0)
                {
                    return false;
                }
            }
            return written == REPORT_LENGTH;
        }
    }
}
