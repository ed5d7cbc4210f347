/*
 * Reads one byte of node memory: a four-byte request made of the memory type plus the address, and
 * a one-byte reply stored in Value.
 */
using System;

namespace CALLEMEX.IO.CAN
{
    public class CanReadMemoryMsg : ReadMemoryMsg
    {
        public CanReadMemoryMsg(uint nodeID, MemoryType type, uint address)
            : base(nodeID, type, address)
        {
        }


        public override unsafe uint Write(byte* pData)
        {

            pData[0] = (byte)Type;
            // Only the low 24 bits of Address are sent, high byte first.
            pData[1] = (byte)(Address >> 16);
            pData[2] = (byte)(Address >> 8);
            pData[3] = (byte)(Address);

            return 4;
        }

        public override unsafe void Read(byte* pData)
        {
            Value = pData[0];
        }
    }
}
