/*
 * Writes one byte into node memory using a four-byte request of type, address and value, and
 * decodes nothing from the reply.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanWriteMemoryMsg : WriteMemoryMsg
    {
        public CanWriteMemoryMsg(uint nodeID, MemoryType type, uint address, byte val)
            : base(nodeID, type, address, val)
        {
        }

        public override unsafe uint Write(byte* pData)
        {

            pData[0] = (byte)Type;
            // Only the low 16 bits of Address are sent, high byte first.
            pData[1] = (byte)(Address >> 8);
            pData[2] = (byte)(Address);
            pData[3] = Value;

            return 4;
        }

        public override unsafe void Read(byte* pData)
        {
            //wait for ack
        }

    }
}
