using System;

namespace CALLEMEX.IO
{
	/// <summary>
	/// The command code that a message carries on the wire; a stream reads it to choose the message
	/// class for an incoming frame. Error and Timeout are raised by the stream itself.
	/// </summary>
	public enum CommandType : byte
	{
		Identify = 0x01,
		IdentifyNode = 0x02,
		GetVersion = 0x03,
		GetReading = 0x04,
		GetReadingo = 0x05,
		GetResetStatus = 0x06,
		Reset = 0x07,
		SetNodeID = 0x08,
		ReadMemory = 0x09,
		WriteMemory = 0x0A,
		GetInputToCheck = 0x0B,
		SetInputToCheck = 0x0C,
		GetNoise = 0x0D,
		GetAutonomousTimer = 0x0E,
		SetAutonomousTimer = 0x0F,
		GetDiscoverTimer = 0x10,
		SetDiscoverTimer = 0x11,
		GetChannel = 0x12,
		SetChannel = 0x13,
		GetPAN = 0x14,
		SetPAN = 0x15,
		GetTime = 0x16,
		SetTime = 0x17,
		SyncTime = 0x18,
		NwkCmdReq = 0x19,
		AckKey = 0x1A,
		AutonomousReading = 0x20,
		LogHeader = 0x21,
		LogReadingo = 0x22,
		StartLog = 0x23,
		EndLog = 0x24,
		ErrSendLog = 0x25,
		EnterDiagnostics = 0x26,
		ExitDiagnostics = 0x27,
		TimerChanged = 0x28,
		RTCChanged = 0x29,
		MultiReading = 0x2A,
		RUWriteImageData = 0x30,
		RUSetAddress = 0x31,
		RUEnterUpgradeMode = 0x32,
		RUGetCRC = 0x33,
		RUProgramImage = 0x34,
		GetWiMoteID = 0x40,
		LEDToggle = 0x41,
		GetAutoTimer = 0x42,
		SetAutoTimer = 0x43,
		GetPANID = 0x44,
		Error = 0xFE,
		Timeout = 0xFF
	}

	/// <summary>
	/// Node memory chosen by a memory read or write; the value is sent as one byte. The order is the
	/// order of the diagnostics screens' memory-type lists, whose index is cast to this type.
	/// </summary>
	public enum MemoryType : byte
	{
		InternalRAM = 0,
		ExternalRAM = 1,
		EEPROM = 2,
		ExternalEEPROM = 3,

		/// <summary>
		/// Other spellings of EEPROM used by the CAN diagnostics.
		/// </summary>
		EEProm = EEPROM,
		Eeprom = EEPROM,

		/// <summary>
		/// The memory that holds a node's configuration (flags, PAN, channel mask), which is its
		/// EEPROM.
		/// </summary>
		NodeMemory = EEPROM
	}

	/// <summary>
	/// How an input is sampled; the value is sent as one byte. Both, Positive and ForwardTerm
	/// follow the node's own input polarity codes (average 0, forward 1, termination 2).
	/// </summary>
	public enum Polarity : byte
	{
		Both = 0,
		Positive = 1,
		ForwardTerm = 2,
		Unipolar = 4,
		SchmittTriggerLowToHigh = 5,
		Unknown = 0xFF
	}
}
