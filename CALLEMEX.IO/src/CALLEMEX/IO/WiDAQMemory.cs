using System;

namespace CALLEMEX.IO
{
	/// <summary>
	/// One address/value pair of a node configuration file, queued to be written to the node.
	/// </summary>
	public class WiDAQMemory
	{
		public UInt32 address;
		public Byte value;

		public WiDAQMemory(UInt32 address, Byte value)
		{
			this.address = address;
			this.value = value;
		}
	}
}
