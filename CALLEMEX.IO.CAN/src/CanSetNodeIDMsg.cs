namespace CALLEMEX.IO.CAN
{
    public class CanSetNodeIDMsg : SetNodeIDMsg
    {
        public CanSetNodeIDMsg(uint nodeID, uint newID)
            : base(nodeID, newID)
        {
        }


        /// <summary>
        /// The new id is split into three bytes, high first; e.g. 0x010203 gives 01 02 03.
        /// </summary>
        public override unsafe uint Write(byte* pData)
        {
            pData[0] = (byte)(NewID >> 16); //modID
            pData[1] = (byte)(NewID >> 8); //attID
            pData[2] = (byte)(NewID); //nodeID

            // Recipient of this message is the new node id requested.
            Recipient = NewID;
            return 3;
        }

        public override unsafe void Read(byte* pData)
        {
        }
    }
}
