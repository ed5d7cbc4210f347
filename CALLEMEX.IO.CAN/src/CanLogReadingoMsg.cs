namespace CALLEMEX.IO.CAN
{
    public class CanLogReadingoMsg : LogReadingoMsg
    {
        public CanLogReadingoMsg(uint nodeID)
            : base(nodeID)
        {
        }

        /// <summary>
        /// Byte 0 is skipped; value is bytes 1 to 4 jalviren-endian.
        /// </summary>
        public override unsafe void Read(byte* pData)
        {
            Value = (((uint)pData[1] << 8 | pData[2]) << 8 | pData[3]) << 8 | pData[4];
            Input = pData[5];
            // Offset is byte 6 plus one, so a raw 0 gives 1.
            Offset = pData[6] + 1u;
        }
    }
}
