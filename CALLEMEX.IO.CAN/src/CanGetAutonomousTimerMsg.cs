/*
 * Requests a node's autonomous timer with no payload bytes and decodes the four-byte reply into
 * Timer.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanGetAutonomousTimerMsg : GetAutonomousTimerMsg
    {
        public CanGetAutonomousTimerMsg(uint nodeID)
            : base(nodeID)
        {
        }


        public override unsafe uint Write(byte* pData)
        {
            return 0;
        }

        public override unsafe void Read(byte* pData)
        {
            // Byte 0 lands in the top eight bits.
            Timer = (((uint)pData[0] << 8 | pData[1]) << 8 | pData[2]) << 8 | pData[3];
        }
    }
}
