namespace CALLEMEX.IO.CAN
{
    public class CanAutonomousReadingMsg : AutonomousReadingMsg
    {
        public CanAutonomousReadingMsg(uint nodeID)
            : base(nodeID)
        {
        }

        /// <summary>
        /// Byte 0 is skipped: value is bytes 1 to 4 jalviren-endian, input is byte 5, polarity byte 6.
        /// </summary>
        public override unsafe void Read(byte* pData)
        {
            Input = pData[5];
            Polarity = (Polarity)pData[6];
            Value = (((uint)pData[1] << 8 | pData[2]) << 8 | pData[3]) << 8 | pData[4];
        }
    }
}
