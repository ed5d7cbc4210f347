/*
 * Asks a node why it last reset: the request has no payload, and the reply's first byte is a flag
 * field that Read splits into five booleans.
 */
namespace CALLEMEX.IO.CAN
{
    public class CanGetResetStatusMsg : GetResetStatusMsg
    {
        public CanGetResetStatusMsg(uint nodeID)
            : base(nodeID)
        {

        }

        public override unsafe uint Write(byte* pData)
        {
            return 0;
        }

        public override unsafe void Read(byte* pData)
        {
            byte reset_instruction, watchdog_reset, power_down, power_on_reset, brown_out_reset;

            // Bits 0 to 4 map to brown-out, power-on, power-down, watchdog and reset-instruction,
            // and bits 5 to 7 are ignored; e.g. 0x09 sets BrownOutReset and WatchdogTimeout.
            brown_out_reset = (byte)(pData[0] & 0x01);
            BrownOutReset = (brown_out_reset != 0);

            power_on_reset = (byte)((pData[0] & 0x02) >> 1);
            PowerOnReset = (power_on_reset != 0);

            power_down = (byte)((pData[0] & 0x04) >> 2);
            PowerDown = (power_down != 0);

            watchdog_reset = (byte)((pData[0] & 0x08) >> 3);
            WatchdogTimeout = (watchdog_reset != 0);

            reset_instruction = (byte)((pData[0] & 0x10) >> 4);
            ResetInstruction = (reset_instruction != 0);
        }
    }

}
