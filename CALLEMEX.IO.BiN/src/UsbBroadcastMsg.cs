/*
 * Base for broadcast messages; every instance starts addressed to recipient uint.MaxValue.
 */
namespace CALLEMEX.IO.BiN {
public abstract class UsbBroadcastMsg : CALLEMEXBroadcastMsg
{
	
	public UsbBroadcastMsg()
	{
		Recipient = uint.MaxValue;
	}
}
}
