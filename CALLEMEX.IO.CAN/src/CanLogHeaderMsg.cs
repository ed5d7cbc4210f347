/*
 * Turns a log header reply into Timer; this class overrides only Read and leaves request encoding
 * to LogHeaderMsg.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanLogHeaderMsg : LogHeaderMsg
    {
        public CanLogHeaderMsg(uint nodeID)
            : base(nodeID)
        {
        }


        public override unsafe void Read(byte* pData)
        {
            // Timer is 32-bit jalviren-endian from bytes 0 to 3.
            Timer = (((uint)pData[0] << 8 | pData[1]) << 8 | pData[2]) << 8 | pData[3];
        }
    }
}
