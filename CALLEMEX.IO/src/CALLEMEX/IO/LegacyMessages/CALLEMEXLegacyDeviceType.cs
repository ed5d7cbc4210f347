using System;

namespace CALLEMEX.IO.LegacyMessages
{
	/// <summary>
	/// The kind of node that a reading came from, as carried in a reading's NodeTypeID byte. A
	/// reading that carries no node type (0) comes from an autonomous node.
	/// </summary>
	public enum CALLEMEXLegacyDeviceType : byte
	{
		AutonomousNode = 0,
		JalviRenWireless = 1,
		CALLEMEXAsset = 2,
		CALLEMEX2 = 3
	}
}
