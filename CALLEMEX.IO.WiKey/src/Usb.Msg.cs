/*
 * Turns each command and reply into the raw byte buffer that WiKey exchanges with the device, with
 * one subclass per command. The Write methods that fill the buffer pass Recipient and offset 2 to
 * Module1.bo, put the payload size at byte 6 and the payload from offset 7, and return that same
 * size, so 0 means a bare request. Read methods that need the sender id take it from offset 2 into
 * Recipient, and reply fields begin at offset 7. Reply values stay on the message object, where
 * WiKey's helpers read them once SendBlocking returns.
 */
namespace CALLEMEX.IO.WiKey
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Threading;

    public abstract class UsbBroadcastMsg : CALLEMEXBroadcastMsg
    {
        /// <summary>
        /// Every broadcast message starts with Recipient set to uint.MaxValue. Its Write then puts
        /// that value at offset 2, as for any unicast id.
        /// </summary>
        public UsbBroadcastMsg()
        {
            this.Recipient = uint.MaxValue;
        }
    }

    public class UsbGetVersionMsg : GetVersionMsg
    {
        public UsbGetVersionMsg(uint nodeID) : base(nodeID)
        {
        }

        public override unsafe void Read(byte* pData)
        {
            // The two-byte firmware version is jalviren-endian at offsets 7–8. For example, bytes 0x01
            // 0x02 give 0x0102 (258).
            base.FirmwareVersion = (ushort) ((pData[7] << 8) | pData[8]);
            base.HardwareVersion = pData[9];
            base.BootloaderVersion = pData[10];
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            // A version request carries no payload, so byte 6 and the return value are both 0.
            pData[6] = 0;
            return 0;
        }
    }

    public class UsbAutonomousReadingoMsg : AutonomousReadingMsg
    {
        public UsbAutonomousReadingoMsg(uint nodeID) : base(nodeID)
        {
        }

        public override unsafe void Read(byte* pData)
        {
            // Reply layout: sender at 2, the value read at 7, the input byte at 11 and the
            // polarity byte at 12. A polarity byte that matches no Polarity member is kept as an
            // unnamed enum value.
            uint unsigned = Module1.GetUnsigned(pData, 2);
            this.Recipient = unsigned;
            base.Value = Module1.GetUnsigned(pData, 7);
            base.Input = pData[11];
            base.Polarity = (Polarity) pData[12];
        }
    }

    public class UsbLogHeaderMsg : LogHeaderMsg
    {
        public UsbLogHeaderMsg(uint nodeID) : base(nodeID)
        {
        }

        public override unsafe void Read(byte* pData)
        {
            uint unsigned = Module1.GetUnsigned(pData, 2);
            this.Recipient = unsigned;
            base.Timer = Module1.GetUnsigned(pData, 7);
        }
    }

    public class UsbLogReadingoMsg : LogReadingoMsg
    {
        public UsbLogReadingoMsg(uint nodeID) : base(nodeID)
        {
            // Read never sets Polarity, so every instance keeps SchmittTriggerLowToHigh, which is
            // set here.
            base.Polarity = Polarity.SchmittTriggerLowToHigh;
        }

        public override unsafe void Read(byte* pData)
        {
            uint unsigned = Module1.GetUnsigned(pData, 2);
            this.Recipient = unsigned;
            base.Value = Module1.GetUnsigned(pData, 7);
            base.Input = pData[11];
            // Offset is stored one higher than the byte: 0 gives 1 and 255 gives 256. The sum is
            // done in int before the cast, so it can't wrap.
            base.Offset = (uint) (pData[12] + 1);
        }
    }

    public class UsbAutonomousReadingoTSMsg : UsbAutonomousReadingoMsg
    {
        private DateTime ts;

        public UsbAutonomousReadingoTSMsg(uint nodeID) : base(nodeID)
        {
        }

        public override unsafe void Read(byte* pData)
        {
            // The base fields are read first. The timestamp field then comes from offset 13, after
            // the polarity byte.
            base.Read(pData);
            DateTime time = Module1.bp(Module1.GetUnsigned(pData, 13));
            this.ts = time;
        }

        /// <summary>
        /// Received reports the device timestamp taken in Read. The setter discards whatever is
        /// assigned, so that packet time can't be overwritten.
        /// </summary>
        public override DateTime Received
        {
            get
            {
                return this.ts;
            }
            set
            {
            }
        }
    }

    public class UsbSyncTimeMsg : SyncTimeMsg
    {
        public UsbSyncTimeMsg(uint nodeID) : base(nodeID)
        {
        }

        public override unsafe void Read(byte* pData)
        {
            uint unsigned = Module1.GetUnsigned(pData, 2);
            this.Recipient = unsigned;
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 4;
            // The time is taken when Write runs, not when the message is built. Time the message
            // spends waiting in the out queue is therefore not part of the value sent.
            uint val = Module1.bq(DateTime.UtcNow);
            Module1.bo(pData, 7, val);
            return 4;
        }
    }

    public class UsbNwkCmdReqMsg : NwkCmdReqMsg
    {
        public UsbNwkCmdReqMsg(uint nodeID) : base(nodeID)
        {
        }

        public override unsafe void Read(byte* pData)
        {
            uint unsigned = Module1.GetUnsigned(pData, 2);
            this.Recipient = unsigned;
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            // The 9 payload bytes are the time field at 7, Timer at 11 and the command byte at 15:
            // 15 + 1 − 7 = 9.
            pData[6] = 9;
            uint val = Module1.bq(DateTime.UtcNow);
            Module1.bo(pData, 7, val);
            Module1.bo(pData, 11, base.Timer);
            pData[15] = (byte) base.NetworkCommand;
            return 9;
        }
    }

    public class UsbGetTimeMsg : GetTimeMsg
    {
        public UsbGetTimeMsg(uint nodeID) : base(nodeID)
        {
        }

        public override unsafe void Read(byte* pData)
        {
            // Only the time at offset 7 is read; Recipient stays as given to the constructor.
            DateTime time = Module1.bp(Module1.GetUnsigned(pData, 7));
            this.value = time;
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 0;
            return 0;
        }
    }

    public class UsbSetTimeMsg : SetTimeMsg
    {
        public UsbSetTimeMsg(uint nodeID, DateTime value) : base(nodeID, value)
        {
        }

        public override unsafe void Read(byte* pData)
        {
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 4;
            // Unlike UsbSyncTimeMsg, this sends the Value passed to the constructor, not the clock
            // at write time.
            uint val = Module1.bq(base.Value);
            Module1.bo(pData, 7, val);
            return 4;
        }
    }

    public class UsbGetWiMoteIDMsg : CALLEMEXUnicastMsg
    {
        public override CommandType GetCommandCode()
        {
            // WiKey's GetAutonomousTimer, SetAutonomousTimer and Name send this without an id.
            // Afterwards they use its Recipient, which Read sets from offset 2 of the reply, as
            // the device's own id.
            return CommandType.GetWiMoteID;
        }

        public override unsafe void Read(byte* pData)
        {
            uint unsigned = Module1.GetUnsigned(pData, 2);
            this.Recipient = unsigned;
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 0;
            return 0;
        }
    }

    public class UsbToggleLEDMsg : CALLEMEXUnicastMsg
    {
        [MarshalAs(UnmanagedType.I1)]
        private bool state;

        public override CommandType GetCommandCode()
        {
            return CommandType.LEDToggle;
        }

        public override unsafe void Read(byte* pData)
        {
            byte flag;
            // Any nonzero byte at offset 7 counts as on. State is not written into the request,
            // whose payload is empty.
            if (pData[7] == 0)
            {
                flag = 0;
            }
            else
            {
                flag = 1;
            }
            byte stateByte = flag;
            this.State = stateByte != 0;
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 0;
            return 0;
        }

        public bool State
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                return this.state;
            }
            [param: MarshalAs(UnmanagedType.I1)]
            set
            {
                this.state = value;
            }
        }
    }

    public class UsbIdentifyBroadcastMsg : UsbBroadcastMsg, IIdentifyBroadcastMsg
    {
        private IList<uint> results;

        public UsbIdentifyBroadcastMsg()
        {
            // Replies are collected for five seconds. WiKey.writeUSB sets Timeout to send time
            // plus this period, and its cleanup pass releases the waiting Broadcast caller once
            // that passes, which is about 5 s plus up to 50 ms.
            this.TimeoutPeriod = TimeSpan.FromSeconds(5.0);
            this.Results = new List<uint>();
        }

        public override CommandType GetCommandCode()
        {
            return CommandType.Identify;
        }

        public override unsafe void Read(uint node, byte* pData)
        {
            // Replies can come from any node in any order. The lock keeps concurrent Reads from
            // clashing, and the Contains check keeps each id once, so a node that answers twice
            // still appears a single time.
            Monitor.Enter(this.Results);
            if (!this.Results.Contains(node))
            {
                this.Results.Add(node);
            }
            Monitor.Exit(this.Results);
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 0;
            return 0;
        }

        public virtual IList<uint> Results
        {
            get
            {
                return this.results;
            }
            set
            {
                this.results = value;
            }
        }
    }

    public class UsbIdentifyBroadcastResultMsg : CALLEMEXUnicastMsg
    {
        public UsbIdentifyBroadcastResultMsg(uint nodeID) : base(nodeID)
        {
        }

        public override CommandType GetCommandCode()
        {
            return CommandType.Identify;
        }

        public override unsafe void Read(byte* pData)
        {
        }

        public override unsafe uint Write(byte* pData)
        {
            return 0;
        }
    }

    public class UsbGetAutonomousTimerMsg : GetAutonomousTimerMsg
    {
        private uint timer;

        public UsbGetAutonomousTimerMsg(uint nodeID) : base(nodeID)
        {
        }

        public override CommandType GetCommandCode()
        {
            return CommandType.GetAutoTimer;
        }

        public override unsafe void Read(byte* pData)
        {
            // The value goes into this class's own field, which Timer returns.
            // WiKey.GetAutonomousTimer treats it as milliseconds.
            this.timer = Module1.GetUnsigned(pData, 7);
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 0;
            return 0;
        }

        public uint Timer
        {
            get
            {
                return this.timer;
            }
        }
    }

    public class UsbSetAutonomousTimerMsg : SetAutonomousTimerMsg
    {
        private uint timer;

        public UsbSetAutonomousTimerMsg(uint nodeID, uint timer) : base(nodeID, timer)
        {
            // The value goes both to the base constructor and to this class's own Timer. Write
            // sends the latter as the 4-byte payload at offset 7.
            this.Timer = timer;
        }

        public override CommandType GetCommandCode()
        {
            return CommandType.SetAutoTimer;
        }

        public override unsafe void Read(byte* pData)
        {
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 4;
            Module1.bo(pData, 7, this.Timer);
            return 4;
        }

        public uint Timer
        {
            get
            {
                return this.timer;
            }
            set
            {
                this.timer = value;
            }
        }
    }

    public class UsbGetChannelMsg : GetChannelMsg
    {
        public UsbGetChannelMsg(uint nodeID) : base(nodeID)
        {
        }

        public override unsafe void Read(byte* pData)
        {
            this.channel = pData[7];
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 0;
            return 0;
        }
    }

    public class UsbSetChannelMsg : SetChannelMsg
    {
        public UsbSetChannelMsg(uint nodeID, byte channel) : base(nodeID, channel)
        {
        }

        public override unsafe void Read(byte* pData)
        {
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 1;
            // There is one payload byte, the channel at offset 7, so byte 6 and the return value
            // are 1.
            pData[7] = base.Channel;
            return 1;
        }
    }

    public class UsbGetPANMsg : GetPANMsg
    {
        public UsbGetPANMsg(uint nodeID) : base(nodeID)
        {
        }

        public override CommandType GetCommandCode()
        {
            return CommandType.GetPANID;
        }

        public override unsafe void Read(byte* pData)
        {
            // The PAN id is jalviren-endian at offsets 7–8.
            this.pan = (ushort) ((pData[7] << 8) | pData[8]);
        }

        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 0;
            return 0;
        }
    }
}
