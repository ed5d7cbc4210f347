/*
 * Sets a node's discover timer: Write packs all 32 bits of Timer into four bytes, high byte first,
 * returns 4 as the payload length, and any reply is ignored.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanSetDiscoverTimerMsg : SetDiscoverTimerMsg
    {
        public CanSetDiscoverTimerMsg(uint nodeID, uint timer)
            : base(nodeID, timer)
        {
        }


        public override unsafe uint Write(byte* pData)
        {
            pData[0] = (byte)(Timer >> 24);
            pData[1] = (byte)(Timer >> 16);
            pData[2] = (byte)(Timer >> 8);
            pData[3] = (byte)(Timer);

            return 4;
        }

        public override unsafe void Read(byte* pData)
        {
            // Do not expect a response
        }
    }
}
