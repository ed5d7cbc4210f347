namespace CALLEMEX.IO.CAN.UI.Controls {
	/// <summary>
	/// Class for holding a WiDAQ test.
	/// </summary>
	class WiDAQTest {
		public int type;

		public uint input;

		public uint expectedValue;
		/// <summary>
		/// Kept signed, unlike the unsigned input and expected value.
		/// </summary>
		public int tolerance;

		public string message;
		public string name;
	}

}
