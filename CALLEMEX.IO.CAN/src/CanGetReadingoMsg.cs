/*
 * Write sends the input number and then the polarity as a two-byte payload, returning 2 as its
 * length, and Read takes the reply's first four bytes, most significant first, as Value.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanGetReadingoMsg : GetReadingoMsg
    {
        public CanGetReadingoMsg(uint nodeID, byte i, Polarity polarity)
            : base(nodeID, i, polarity)
        {
        }

        public override unsafe uint Write(byte* pData)
        {
            pData[0] = Input;
            pData[1] = (byte)Polarity;

            return 2;
        }

        public override unsafe void Read(byte* pData)
        {
            // 32-bit jalviren-endian value from bytes 0 to 3; e.g. 00 01 00 00 gives 65536.
            Value = (((uint)pData[0] << 8 | pData[1]) << 8 | pData[2]) << 8 | pData[3];
        }
    }
}
