/*
 * Sets a node's autonomous timer by sending Timer as four bytes, most significant first; no reply
 * content is decoded.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanSetAutonomousTimerMsg : SetAutonomousTimerMsg
    {

        public CanSetAutonomousTimerMsg(uint nodeID, uint timer)
            : base(nodeID, timer)
        {
        }


        public override unsafe uint Write(byte* pData)
        {
            // For example, Timer 1000 (0x3E8) is sent as 00 00 03 E8.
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
