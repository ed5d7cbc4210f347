/*
 * Each class fills a request into, or reads a reply out of, a raw byte buffer for one device
 * command, overriding Read and Write of its base message. Every Write puts the Recipient at offset
 * 2 through Module1.bo, a count at offset 6 and any payload from offset 7, and returns that same
 * count. No offset is bounds-checked, so the caller's buffer must reach every byte these methods
 * touch.
 */
namespace CALLEMEX.IO.BiN
{
    using System;
    using System.Runtime.InteropServices;

    public class UsbAutonomousReadingoMsg : AutonomousReadingMsg
    {
        public UsbAutonomousReadingoMsg(uint nodeID) : base(nodeID)
        {
        }

        /// <summary>
        /// Recipient comes from offset 2 and Value from offset 7, Input is the single byte at 11,
        /// and byte 12 is cast to Polarity with no range check.
        /// </summary>
        public override unsafe void Read(byte* pData)
        {
            uint unsigned = Module1.GetUnsigned(pData, 2);
            this.Recipient = unsigned;
            base.Value = Module1.GetUnsigned(pData, 7);
            base.Input = pData[11];
            base.Polarity = (Polarity) pData[12];
        }
    }

    public class UsbGetWiMoteIDMsg : CALLEMEXUnicastMsg
    {
        public override CommandType GetCommandCode()
        {
            return CommandType.GetWiMoteID;
        }

        public override unsafe void Read(byte* pData)
        {
            // The reply carries the dongle's id at offset 2, and it is copied into Recipient so
            // callers can read it from there.
            uint unsigned = Module1.GetUnsigned(pData, 2);
            this.Recipient = unsigned;
        }

        /// <summary>
        /// Nothing follows the address: byte 6 is 0 and the return is 0.
        /// </summary>
        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 0;
            return 0;
        }
    }

    public class UsbGetAutonomousTimerMsg : GetAutonomousTimerMsg
    {
        /// <summary>
        /// Stays 0 until Read parses a reply, since nothing else sets it.
        /// </summary>
        private uint timer;

        public UsbGetAutonomousTimerMsg(uint nodeID) : base(nodeID)
        {
        }

        public override CommandType GetCommandCode()
        {
            return CommandType.GetAutoTimer;
        }

        /// <summary>
        /// Only the timer at offset 7 is taken from the reply; Recipient keeps its earlier value.
        /// </summary>
        public override unsafe void Read(byte* pData)
        {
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

        /// <summary>
        /// The class keeps its own copy of the timer, and Write sends that copy, so setting Timer
        /// later changes what goes out.
        /// </summary>
        public UsbSetAutonomousTimerMsg(uint nodeID, uint timer) : base(nodeID, timer)
        {
            this.Timer = timer;
        }

        public override CommandType GetCommandCode()
        {
            return CommandType.SetAutoTimer;
        }

        public override unsafe void Read(byte* pData)
        {
        }

        /// <summary>
        /// Byte 6 is 4 and the timer is placed at offset 7, matching the 4 returned; Read stays
        /// empty because nothing in the reply is kept.
        /// </summary>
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

        /// <summary>
        /// Only the byte at offset 7 is kept; with no GetCommandCode override here, the base class
        /// decides the command code.
        /// </summary>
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

        /// <summary>
        /// One payload byte: byte 6 is 1 and the channel sits at offset 7.
        /// </summary>
        public override unsafe uint Write(byte* pData)
        {
            uint recipient = this.Recipient;
            Module1.bo(pData, 2, recipient);
            pData[6] = 1;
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

        /// <summary>
        /// Byte 7 is the high byte and byte 8 the low one, so 0x12 followed by 0x34 gives a PAN of
        /// 0x1234.
        /// </summary>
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
