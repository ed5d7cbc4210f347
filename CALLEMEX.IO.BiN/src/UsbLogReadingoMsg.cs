/*
 * Log reading whose polarity starts unknown and whose fields are parsed from a raw frame.
 */
namespace CALLEMEX.IO.BiN {
public class UsbLogReadingoMsg : LogReadingoMsg
{
	
	public UsbLogReadingoMsg(uint nodeID)
		: base(nodeID)
	{
		Polarity = Polarity.Unknown;
	}

	
	public unsafe override void Read(byte* pData)
	{
		uint recipient = Module1.GetUnsigned(pData, 2);
		Recipient = recipient;
		Value = Module1.GetUnsigned(pData, 7);
		Input = pData[11];
		// Offset is the frame byte plus one, so a byte of 0 gives 1.
		Offset = pData[12] + 1u;
	}
}
}
