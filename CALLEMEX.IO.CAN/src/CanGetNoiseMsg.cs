namespace CALLEMEX.IO.CAN
{
    public class CanGetNoiseMsg : GetNoiseMsg
    {
        public CanGetNoiseMsg(uint nodeID, byte i)
            : base(nodeID, i)
        {
        }

        /// <summary>
        /// Single-byte payload naming the input to sample.
        /// </summary>
        public override unsafe uint Write(byte* pData)
        {
            pData[0] = Input;

            return 1;
        }

        public override unsafe void Read(byte* pData)
        {
            // Noise value decoded as a 32-bit jalviren-endian number from bytes 0 to 3.
            Value = (((uint)pData[0] << 8 | pData[1]) << 8 | pData[2]) << 8 | pData[3];
        }
    }
}
