/*
 * Sets a node's PAN; only Read is overridden here, and it ignores the reply.
 */
namespace CALLEMEX.IO.CAN
{
	public class CanSetPANMsg : SetPANMsg
    {
        public CanSetPANMsg(uint nodeID, ushort pan)
            : base(nodeID,pan)
        {
        }

        public override unsafe void Read(byte* pData)
        {
			// No need to check response
        }
    }
}
