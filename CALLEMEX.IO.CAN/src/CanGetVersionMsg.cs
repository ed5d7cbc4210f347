/*
 * Requests version data with no payload and splits the reply into three version fields.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanGetVersionMsg : GetVersionMsg
    {
        public CanGetVersionMsg(uint nodeID)
            : base(nodeID)
        {
        }

        public override unsafe uint Write(byte* pData)
        {

            return 0;
        }

        public override unsafe void Read(byte* pData)
        {
            // Byte 0 is unused; firmware comes from bytes 1 and 2, high byte first.
            FirmwareVersion = (uint)pData[1] << 8 | pData[2];
            HardwareVersion = pData[3];
            BootloaderVersion = pData[4];
        }
    }
}
