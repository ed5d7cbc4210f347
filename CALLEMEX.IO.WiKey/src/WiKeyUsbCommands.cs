/*
 * Adapts each WiKey message type to a USB byte buffer that the caller supplies. Every Write starts
 * by calling Module1.bo with offset 2 and the message's Recipient. It then stores the payload size
 * in byte 6 and places the payload from byte 7 on, with multi-byte fields most significant byte
 * first. Every Read that does work takes its fields from a reply buffer starting at byte 7 and
 * stores them in the inherited properties. Some classes override only Read, and two override
 * nothing, so those rely wholly on their base types. The buffer must reach the highest byte a
 * message writes, which is byte 15 for image data.
 */
using System;

namespace CALLEMEX.IO.WiKey
{
    #region Messages
    /// <summary>
    /// Implements commands used to commuinicate with WiKey nodes.
    /// </summary>
    public class UsbSetPANMsg : SetPANMsg
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbSetPANMsg(UInt32 nodeID, UInt16 pan)
            : base(nodeID, pan)
        {
        }

        #endregion
        /// <summary>
        /// The reply to a PAN change is not decoded; nothing is copied back into the message.
        /// </summary>
        public override unsafe void Read(byte* pData)
        {
            
        }
        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);

            UInt16 tmpPAN;

            // The size byte is 2 because the PAN takes two payload bytes.
            pData[6] = 2;
            tmpPAN = this.PAN;
            // 0x1234 gives 0x12 in byte 7 and 0x34 in byte 8.
            pData[7] = (byte)(tmpPAN >> 8);
            pData[8] = (byte)(tmpPAN);
            return 2;
        }
    }
    public class UsbResetMsg : ResetMsg
    {
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbResetMsg(UInt32 nodeID) : base(nodeID)
        {

        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);

            // A reset has no payload, so the size byte is 0 and nothing is written past byte 6.
            pData[6] = 0;

            return 0;
        }
        public override unsafe void Read(byte* pData)
        {
        }
    }

    public class UsbWriteMemoryMsg : WriteMemoryMsg
    {
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbWriteMemoryMsg(UInt32 nodeID, MemoryType type, UInt32 address, byte val)
            :base(nodeID, type, address, val)
        {

        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);

            UInt16 tmpAddress;

            // Four payload bytes follow: memory type, address high byte, address low byte, value.
            pData[6] = 4;
            pData[7] = (byte)Type;
            // Only the low 16 bits of Address are sent; 0x12345 becomes 0x2345, giving 0x23 and
            // 0x45.
            tmpAddress = (UInt16)Address;
            pData[8] = (byte)(tmpAddress >> 8);
            pData[9] = (byte)(tmpAddress);
            pData[10] = Value;
            return 4;
        }
        public override unsafe void Read(byte* pData)
        {

        }
    }

    public class UsbReadMemoryMsg : ReadMemoryMsg
    {
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbReadMemoryMsg(UInt32 nodeID, MemoryType type, UInt32 address)
            :base(nodeID, type, address)
        {

        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);

            pData[6] = 4;
            pData[7] = (byte)Type;
            // Unlike the write request, this sends 24 address bits: 0x012345 gives 0x01, 0x23,
            // 0x45, and the byte casts drop anything above bit 23.
            pData[8] = (byte)(Address >> 16);
            pData[9] = (byte)(Address >> 8);
            pData[10] = (byte)Address;
            return 4;
        }

        public override unsafe void Read(byte* pData)
        {
            // The reply gives the memory type in byte 7 and the byte read in byte 8.
            Type = (MemoryType)pData[7];
            Value = pData[8];
        }
    }

    public class UsbSetNodeIDMsg : SetNodeIDMsg
    {
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbSetNodeIDMsg(UInt32 nodeID, UInt32 newID)
            :base(nodeID, newID)
        {

        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);

            pData[6] = 4;
            // The new ID goes out as four bytes, so 0x0A0B0C0D gives 0x0A, 0x0B, 0x0C, 0x0D in
            // bytes 7 to 10.
            pData[7] = (byte)((NewID >> 24) & 0xFF);
            pData[8] = (byte)((NewID >> 16) & 0xFF);
            pData[9] = (byte)((NewID >> 8) & 0xFF);
            pData[10] = (byte)(NewID);
            // Module1.bo has already received the old Recipient, so the header still names the
            // node by its current ID. After Write returns, the object names the node by the new
            // ID. Moving this line above the bo call would put the new ID into the header.
            Recipient = NewID;
            return 4;
        }

        public override unsafe void Read(byte* pData)
        {

        }
    }

    public class UsbGetReadingoMsg : GetReadingoMsg
    {
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        /// <param name="i">Input on the node to be read from.</param>
        /// <param name="polarity">Polarity of Vdiff input to be read.</param>
        public UsbGetReadingoMsg(UInt32 nodeID, byte i, Polarity polarity)
            : base(nodeID, i, polarity)
        {

        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);

            pData[6] = 1;
            // Only the input number goes into the payload; the polarity passed to the constructor
            // is not written here.
            pData[7] = this.Input;

            return 0;
        }

        public override unsafe void Read(byte* pData)
        {
            // The reading is taken from offset 7, and the input number in byte 11 overwrites Input
            // with the one the node reports.
            this.Value = Module1.GetUnsigned(pData, 7);
            this.Input = pData[11];
        }
    }

    public class UsbGetNoiseMsg : GetNoiseMsg
    {
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        /// <param name="i">Input on the node to be read from.</param>
        public UsbGetNoiseMsg(UInt32 nodeID, byte i)
            : base(nodeID, i)
        {

        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);
            // Same layout as a reading request: a single payload byte naming the input.
            pData[6] = 1;
            pData[7] = this.Input;

            return 0;
        }

        public override unsafe void Read(byte* pData)
        {
            // The reply is decoded exactly like a reading: value from offset 7, input number from
            // byte 11.
            this.Value = Module1.GetUnsigned(pData, 7);
            this.Input = pData[11];
        }
    }

    /// <summary>
    /// Only Read is overridden, to pull the reading count out of the node's reply.
    /// </summary>
    public class UsbStartLogMsg : StartLogMsg
    {

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbStartLogMsg(UInt32 nodeID)
            : base(nodeID)
        {

        }
        #endregion

        public override unsafe void Read(byte* pData)
        {
            // The count is jalviren-endian in bytes 7 and 8; bytes 01 2C give 300 readings.
            numReadings = (UInt16)(pData[7] << 8 | pData[8]);
        }
    }

    /// <summary>
    /// A node's word that the last of its log has been sent; it carries nothing but the node.
    /// </summary>
    public class UsbEndLogMsg : EndLogMsg
    {
        public UsbEndLogMsg(UInt32 nodeID)
            : base(nodeID)
        {
        }
    }

    /// <summary>
    /// A node's word that it has entered diagnostics mode, as its mailbox told it to; it carries
    /// nothing but the node.
    /// </summary>
    public class UsbEnterDiagnosticsMsg : EnterDiagnosticsMsg
    {
        public UsbEnterDiagnosticsMsg(UInt32 nodeID)
            : base(nodeID)
        {
        }
    }

    public class UsbTimerChangedMsg : TimerChangedMsg
    {

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbTimerChangedMsg(UInt32 nodeID)
            : base(nodeID)
        {
        }
        #endregion

        public override unsafe void Read(byte* pData)
        {
            // The value at offset 7 is taken as milliseconds, so 1500 becomes a timer of 1.5
            // seconds.
            TimeSpan timerValue = TimeSpan.FromMilliseconds(Module1.GetUnsigned(pData, 7));
            this.newTimer = timerValue;
        }
    }

    //RU Messages for USB
    public class UsbRUWriteImageDataMsg : RUWriteImageDataMsg
    {

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbRUWriteImageDataMsg(UInt32 nodeID, Byte Length)
            : base(nodeID, Length)
        {
        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);

            // The size byte counts the length byte plus the data bytes. Length 3 gives 4 here, 3
            // in byte 7, and d1 to d3 in bytes 8 to 10. The mask keeps the sum in one byte, so a
            // Length of 255 would give 0.
            pData[6] = (byte)((Length + 1)& 0xFF);
            pData[7] = Length;
            // At most eight data bytes, d1 to d8, are placed in bytes 8 to 15. A Length above 8
            // still writes only those eight, while byte 7 and the return value follow Length.
            if(Length >= 1)pData[8] = d1;
            if(Length >= 2)pData[9] = d2;
            if(Length >= 3)pData[10] = d3;
            if(Length >= 4)pData[11] = d4;
            if(Length >= 5)pData[12] = d5;
            if(Length >= 6)pData[13] = d6;
            if(Length >= 7)pData[14] = d7;
            if(Length >= 8)pData[15] = d8;
            return (uint)(Length+1);
        }

        public override unsafe void Read(byte* pData)
        {
        }
    }
    public class UsbRUSetAddressMsg : RUSetAddressMsg
    {

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbRUSetAddressMsg(UInt32 nodeID, UInt32 Address)
            : base(nodeID, Address)
        {
        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);
            // Three payload bytes carry a 24-bit address, high byte first.
            pData[6] = 3;
            // 0x01F000 gives 0x01, 0xF0, 0x00; bits above 23 are masked off.
            pData[7] = (byte)((Address >> 16)&0xFF);
            pData[8] = (byte)((Address >> 8) & 0xFF);
            pData[9] = (byte)(Address & 0xFF);
            return 3;
        }

        public override unsafe void Read(byte* pData)
        {
            // The node echoes the address back in the same 24-bit jalviren-endian form, in bytes 7 to
            // 9.
            RetrAddress = (uint)pData[7]<<16;
            RetrAddress |= (uint)pData[8]<<8;
            RetrAddress |= (uint)pData[9];
        }
    }
    public class UsbRUEnterUpgradeModeMsg : RUEnterUpgradeModeMsg
    {

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbRUEnterUpgradeModeMsg(UInt32 nodeID)
            : base(nodeID)
        {
        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);
            // Entering upgrade mode takes no payload.
            pData[6] = 0;
            return 0;
        }

        public override unsafe void Read(byte* pData)
        {
            // The node's status comes back as one byte at position 7.
            Status = pData[7];
        }
    }
    public class UsbRUGetCRCMsg : RUGetCRCMsg
    {

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbRUGetCRCMsg(UInt32 nodeID, UInt16 StartAddress, UInt16 EndAddress)
            : base(nodeID, StartAddress, EndAddress)
        {
        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);

            // Four payload bytes follow: start address, then end address, each as two bytes with
            // the high byte first. For example, 0x0000 to 0xFFFF gives 00 00 FF FF.
            pData[6] = 4;
            {
                ushort tmp = this.StartAddress;
                pData[7] = (byte)(tmp>>8);
                pData[8] = (byte)(tmp);
            }
            {
                ushort tmp = this.EndAddress;
                pData[9] = (byte)(tmp>>8);
                pData[10] = (byte)(tmp);
            }
            return 4;
        }

        public override unsafe void Read(byte* pData)
        {
            // The CRC is whatever Module1.GetUnsigned yields from offset 7 of the reply.
            crc = Module1.GetUnsigned(pData, 7);
        }
    }
    public class UsbRUProgramImageMsg : RUProgramImageMsg
    {

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodeID">Id of intended recipient.</param>
        public UsbRUProgramImageMsg(UInt32 nodeID)
            : base(nodeID)
        {
        }
        #endregion

        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);
            // Programming the image takes no payload, and its reply is not decoded.
            pData[6] = 0;
            return 0;
        }

        public override unsafe void Read(byte* pData)
        {
        }
    }
    public class UsbAckKeyMsg : AckKeyMsg
    {
        public UsbAckKeyMsg(UInt32 nodeID, byte ack_num):base(nodeID, ack_num)
        {
        }

        public override unsafe void Read(byte* pData)
        {
            
        }
        public override unsafe uint Write(byte* pData)
        {
            Module1.bo(pData, 2, this.Recipient);
            // The payload is one byte, the acknowledgement number handed to the constructor.
            pData[6] = 1;
            pData[7] = AckNum;
            return 1;
        }
    }
    
    #endregion
}
