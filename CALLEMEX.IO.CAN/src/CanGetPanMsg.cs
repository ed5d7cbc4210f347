/*
 * Queries a node's PAN with an empty request and reads the two-byte reply into pan, high byte
 * first.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanGetPANMsg : GetPANMsg
    {

        public CanGetPANMsg(uint nodeID)
            : base(nodeID)
        {
        }

        public override unsafe void Read(byte* pData)
        {
            pan = (ushort)(pData[0] << 8 | pData[1]);
        }

        public override unsafe uint Write(byte* pData)
        {
            return 0;
        }
    }
}
