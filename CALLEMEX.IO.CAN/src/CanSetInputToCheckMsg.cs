/*
 * Sends a new input mask to a node as four bytes, high byte first; Read does nothing with any
 * reply.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanSetInputToCheckMsg : SetInputToCheckMsg
    {

        public CanSetInputToCheckMsg(uint nodeID, uint inmask)
            : base(nodeID, inmask)
        {
        }


        public override unsafe uint Write(byte* pData)
        {
            // For example, mask 0x00000003 is sent as 00 00 00 03.
            pData[0] = (byte)(Mask >> 24);
            pData[1] = (byte)(Mask >> 16);
            pData[2] = (byte)(Mask >> 8);
            pData[3] = (byte)(Mask);

            return 4;
        }

        public override unsafe void Read(byte* pData)
        {
            // Do not expect a response
        }
    }
}
