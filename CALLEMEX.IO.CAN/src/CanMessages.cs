namespace CALLEMEX.IO.CAN {
	/// <summary>
	/// A message to get the channel of a bulk sensing node.
	/// </summary>
	public class CanGetChannelMsg : GetChannelMsg {
		/// <summary>
		/// Create a new CanGetChannelMsg.
		/// </summary>
		public CanGetChannelMsg(uint nodeID)
			: base(nodeID) {
		}

		/// <summary>
		/// Read the values in pData.
		/// </summary>
		/// <param name="pData">The data to read.</param>
		public unsafe override void Read(byte* pData) {
			this.channel = *pData;
		}

		/// <summary>
		/// Write the current values to pData.
		/// </summary>
		/// <param name="pData">The loction to write to.</param>
		/// <returns>The number of bytes written.</returns>
		public unsafe override uint Write(byte* pData) {
			// The request has no payload, and the node's reply holds the channel in its first
			// byte.
			return 0;
		}
	}

	/// <summary>
	/// A message to set the channel of a CAN bulk sensing node.
	/// </summary>
	public class CanSetChannelMsg : SetChannelMsg {
		/// <summary>
		/// Create a new CanSetChannelMsg.
		/// </summary>
		public CanSetChannelMsg(uint nodeID, byte channel)
			: base(nodeID, channel) {
		}

		/// <summary>
		/// Read the values in pData.
		/// </summary>
		/// <param name="pData">The data to read.</param>
		public unsafe override void Read(byte* pData) { }

		/// <summary>
		/// Write the current values to pData.
		/// </summary>
		/// <param name="pData">The loction to write to.</param>
		/// <returns>The number of bytes written.</returns>
		public unsafe override uint Write(byte* pData) {
			*pData = this.channel;

			// One byte holds the channel, so channels range from 0 to 255.
			return 1;
		}
	}

	/// <summary>
	/// Carries at most three image bytes per message, after a leading length byte.
	/// </summary>
	public class CanRUWriteImageDataMsg : RUWriteImageDataMsg {
		public CanRUWriteImageDataMsg(uint nodeID, byte Length)
			: base(nodeID, Length) {
		}

		/// <summary>
		/// Write the current values to pData.
		/// </summary>
		/// <param name="pData">The loction to write to.</param>
		/// <returns>The number of bytes written.</returns>
		public unsafe override uint Write(byte* pData) {
			*pData = this.Length;

			// Only the first Length data bytes go after the length byte, so the buffer needs
			// Length + 1 bytes.
			if (this.Length >= 1) {
				*(pData + 1) = this.d1;
			}
			if (Length >= 2) {
				*(pData+2) = this.d2;
			}
			if (Length >= 3) {
				*(pData + 3) = this.d3;
			}

			// Counts the length byte plus the data bytes, so Length 2 writes 3 bytes.
			return (this.Length + 1u);
		}

		public unsafe override void Read(byte* pData) { 
		}
	}

	public class CanRUSetAddressMsg : RUSetAddressMsg {
		/// <summary>
		/// Write sends only the low 24 bits of Address, so any bits above bit 23 are dropped.
		/// </summary>
		public CanRUSetAddressMsg(uint nodeID, uint Address)
			: base(nodeID, Address) {
		}

		/// <summary>
		/// Write the current values to pData.
		/// </summary>
		/// <param name="pData">The loction to write to.</param>
		/// <returns>The number of bytes written.</returns>
		public unsafe override uint Write(byte* pData) {
			*(pData) = (byte)(this.Address >>16);
			*(pData + 1) = (byte)(this.Address >> 8);
			*(pData + 2) = (byte)(this.Address);

			return 3;
		}

		public unsafe override void Read(byte* pData) {
			// Rebuilds the 24-bit address in the same most-significant-first order Write uses, so
			// bytes 0x01 0x02 0x03 give 0x010203.
			this.RetrAddress = (uint)(*pData) << 16;
			this.RetrAddress |= (uint)(*(pData + 1)) << 8;
			this.RetrAddress |= *(pData + 2);
		}

	}

	public class CanRUEnterUpgradeModeMsg : RUEnterUpgradeModeMsg {
		public CanRUEnterUpgradeModeMsg(uint nodeID)
			: base(nodeID) {
		}
		/// <summary>
		/// Write the current values to pData.
		/// </summary>
		/// <param name="pData">The loction to write to.</param>
		/// <returns>The number of bytes written.</returns>
		public unsafe override uint Write(byte* pData) {
			// The request is sent without payload, and the reply's first byte is read as the
			// status.
			return 0;
		}

		public unsafe override void Read(byte* pData) {
			Status = *pData;
		}
	}

	public class CanRUGetCRCMsg : RUGetCRCMsg {
		/// <summary>
		/// Each 16-bit address is sent high byte first, so four bytes in all.
		/// </summary>
		public CanRUGetCRCMsg(uint nodeID, ushort StartAddress, ushort EndAddress)
			: base(nodeID,StartAddress,EndAddress) {
		}

		/// <summary>
		/// Write the current values to pData.
		/// </summary>
		/// <param name="pData">The loction to write to.</param>
		/// <returns>The number of bytes written.</returns>
		public unsafe override uint Write(byte* pData) {
			*(pData) = (byte)(this.StartAddress >> 8);
			*(pData + 1) = (byte)(this.StartAddress);
			*(pData + 2) = (byte)(this.EndAddress >> 8);
			*(pData + 3) = (byte)(this.EndAddress);

			return 4;
		}

		public unsafe override void Read(byte* pData) {
			// Packs four received bytes jalviren-endian into a 32-bit value, so the bytes 0x12 0x34
			// 0x56 0x78 give 0x12345678.
			crc = (uint)(((*pData) << 8 | *(pData + 1)) << 8 | *(pData + 2)) << 8 | *(pData + 3);
		}
	}

	public class CanRUProgramImageMsg : RUProgramImageMsg {
		public CanRUProgramImageMsg(uint nodeID)
			: base(nodeID) {
		}

		/// <summary>
		/// Write the current values to pData.
		/// </summary>
		/// <param name="pData">The loction to write to.</param>
		/// <returns>The number of bytes written.</returns>   
		public unsafe override uint Write(byte* pData) {
			// The command has no payload and reads nothing back.
			return 0;
		}

		public unsafe override void Read(byte* pData) {
		}
	}
}
