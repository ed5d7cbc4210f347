/*
 * Requests one reading for a given input and polarity, then decodes the four-byte reply into
 * Value, most significant byte first.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanGetReadingMsg : GetReadingMsg
    {
        public CanGetReadingMsg(uint nodeID, byte input, Polarity polarity)
            : base(nodeID, input, polarity)
        {
        }

        public override unsafe uint Write(byte* pData)
        {
            pData[0] = Input;
            pData[1] = (byte)Polarity;

            // Tells the caller that two payload bytes were written.
            return 2;
        }

        public override unsafe void Read(byte* pData)
        {
            Value = (((uint)pData[0] << 8 | pData[1]) << 8 | pData[2]) << 8 | pData[3];
        }

    }
}
