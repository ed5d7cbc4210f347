/*
 * Tells a node to reset; the request carries no payload bytes, and Read ignores any reply data.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanResetMsg : ResetMsg
    {
        public CanResetMsg(uint nodeID)
            : base(nodeID)
        {
        }

        public override unsafe uint Write(byte* pData)
        {
            return 0;
        }

        public override unsafe void Read(byte* pData)
        {
            // Do not expect a response
        }
    }
}
