using System;

namespace CALLEMEX.IO.CAN
{
	/// <summary>
    /// Class for broadcast networks with an address space limited to 24bits - CAN IDs
	/// </summary>
	public abstract class CanBroadcastMsg : CALLEMEXBroadcastMsg
	{
        /// <summary>
        /// Create a new broadcast message for a broadcast network with an address space limited to 24bits (CAN ID).
        /// </summary>
		public CanBroadcastMsg() : base()
		{
			// Recipient of a broadcast is always 0xFFFFFF
			Recipient = Convert.ToUInt32("FFFFFF", 16);
		}		
	}

}
