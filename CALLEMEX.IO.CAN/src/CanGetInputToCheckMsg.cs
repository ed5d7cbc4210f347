/*
 * Fetches a node's input mask: the request carries no payload, and the reply's first four bytes
 * form Mask.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanGetInputToCheckMsg : GetInputToCheckMsg
    {

        public CanGetInputToCheckMsg(uint nodeID)
            : base(nodeID)
        {
        }


        public override unsafe uint Write(byte* pData)
        {
            return 0;
        }

        public override unsafe void Read(byte* pData)
        {
            // Byte 0 is the most significant byte.
            Mask = (((uint)pData[0] << 8 | pData[1]) << 8 | pData[2]) << 8 | pData[3];
        }
    }
}
