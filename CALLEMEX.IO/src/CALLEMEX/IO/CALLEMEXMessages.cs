/*
 * Defines the messages of a request and reply exchange with numbered nodes. The abstract base
 * holds the recipient, the receive time, a timeout instant and a timeout period. Each concrete
 * kind reports its fixed command code through GetCommandCode and carries request parameters and
 * reply values as plain properties. Read and Write work on raw byte pointers, and the base
 * versions do nothing, so encoding is left to overrides. Error and timeout messages refer back to
 * another message to report a failed exchange.
 */
using System;

namespace CALLEMEX.IO
{
	public abstract class CALLEMEXMsg
	{
		/// <summary>
		/// Node ID the message is addressed to; it stays 0 when the parameterless constructor is
		/// used.
		/// </summary>
		private UInt32 m_Recipient;
		private DateTime m_Received;
		/// <summary>
		/// Timeout is an instant while TimeoutPeriod is a length; nothing here derives one from the
		/// other, so Timeout must be set separately.
		/// </summary>
		private DateTime m_Timeout;
		private TimeSpan m_TimeoutPeriod;

		/// <summary>
		/// The only way these classes tell message kinds apart, since most carry similar fields.
		/// </summary>
		public abstract CommandType GetCommandCode();

		public virtual UInt32 Recipient
		{
			get { return m_Recipient; }
			set { m_Recipient = value; }
		}

		public virtual DateTime Received
		{
			get { return m_Received; }
			set { m_Received = value; }
		}

		public DateTime Timeout
		{
			get { return m_Timeout; }
			set { m_Timeout = value; }
		}

		public TimeSpan TimeoutPeriod
		{
			get { return m_TimeoutPeriod; }
			set { m_TimeoutPeriod = value; }
		}

		/// <summary>
		/// Assigns through the virtual Recipient property, so a subclass override of the setter
		/// already runs during construction.
		/// </summary>
		public CALLEMEXMsg(UInt32 recipient)
		{
			this.Recipient = recipient;
		}

		/// <summary>
		/// Leaves Recipient at 0 and the dates at DateTime.MinValue until they are set.
		/// </summary>
		public CALLEMEXMsg()
		{
		}

		/// <summary>
		/// The base ignores pData; overrides decode the message fields from the buffer.
		/// </summary>
		public virtual unsafe void Read(byte* pData)
		{
		}

		/// <summary>
		/// The base writes nothing to pData and returns 0.
		/// </summary>
		public virtual unsafe UInt32 Write(byte* pData)
		{
			return 0;
		}
	}

	/// <summary>
	/// Base for messages sent to a single node; both constructors give a TimeoutPeriod that
	/// subclass constructors may replace afterwards.
	/// </summary>
	public abstract class CALLEMEXUnicastMsg : CALLEMEXMsg
	{
		public CALLEMEXUnicastMsg(UInt32 recipient) : base(recipient)
		{
			// The static field is initialized before any instance is built, so it being declared
			// below the constructors does not leave this at zero.
			TimeoutPeriod = DefaultTimeoutPeriod;
		}

		public CALLEMEXUnicastMsg()
		{
			TimeoutPeriod = DefaultTimeoutPeriod;
		}

		/// <summary>
		/// How long a request waits for its reply unless its own constructor sets another period.
		/// </summary>
		private static readonly TimeSpan DefaultTimeoutPeriod = TimeSpan.FromSeconds(5);

		/// <summary>
		/// Overrides can return false for requests that get no reply.
		/// </summary>
		public virtual bool HasResponse()
		{
			return true;
		}
	}

	/// <summary>
	/// Has no constructor taking a recipient, so Recipient stays 0 unless assigned; the failed
	/// request and a numeric code are set through properties.
	/// </summary>
	public class CALLEMEXErrorMsg : CALLEMEXMsg
	{
		private CALLEMEXUnicastMsg m_Message;
		private UInt32 m_Error;

		public CALLEMEXUnicastMsg Message
		{
			get { return m_Message; }
			set { m_Message = value; }
		}

		public UInt32 Error
		{
			get { return m_Error; }
			set { m_Error = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.Error;
		}
	}

	public class CALLEMEXTimeoutMsg : CALLEMEXMsg
	{
		private CALLEMEXMsg m_Message;

		/// <summary>
		/// Reported for message, from its recipient.
		/// </summary>
		public CALLEMEXTimeoutMsg(CALLEMEXMsg message) : base(message.Recipient)
		{
			Message = message;
		}

		public CALLEMEXMsg Message
		{
			get { return m_Message; }
			set { m_Message = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.Timeout;
		}
	}

	/// <summary>
	/// Carries nothing beyond the recipient and the default timeout.
	/// </summary>
	public abstract class IdentifyMsg : CALLEMEXUnicastMsg
	{
		public IdentifyMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.Identify;
		}
	}

	/// <summary>
	/// The three version values are reply fields and read 0 until set, for example by a Read
	/// override.
	/// </summary>
	public abstract class GetVersionMsg : CALLEMEXUnicastMsg
	{
		private UInt32 m_HardwareVersion;
		private UInt32 m_FirmwareVersion;
		private UInt32 m_BootloaderVersion;

		public GetVersionMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public UInt32 HardwareVersion
		{
			get { return m_HardwareVersion; }
			set { m_HardwareVersion = value; }
		}

		public UInt32 FirmwareVersion
		{
			get { return m_FirmwareVersion; }
			set { m_FirmwareVersion = value; }
		}

		public UInt32 BootloaderVersion
		{
			get { return m_BootloaderVersion; }
			set { m_BootloaderVersion = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetVersion;
		}
	}

	/// <summary>
	/// Input and Polarity are request parameters set by the constructor; Value and NodeTypeID are
	/// reply fields that start at 0.
	/// </summary>
	public abstract class GetReadingMsg : CALLEMEXUnicastMsg, ISMTReading
	{
		private Byte m_Input;
		private Polarity m_Polarity;
		private UInt32 m_Value;
		private Byte m_NodeTypeID;

		public GetReadingMsg(UInt32 nodeID, Byte input, Polarity polarity) : base(nodeID)
		{
			Input = input;
			// The this qualifier keeps the property apart from the Polarity type that shares its
			// name.
			this.Polarity = polarity;
		}

		public virtual Byte Input
		{
			get { return m_Input; }
			set { m_Input = value; }
		}

		public virtual Polarity Polarity
		{
			get { return m_Polarity; }
			set { m_Polarity = value; }
		}

		public virtual UInt32 Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		public virtual Byte NodeTypeID
		{
			get { return m_NodeTypeID; }
			set { m_NodeTypeID = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetReading;
		}

		/// <summary>
		/// Reports the receive time, so it is DateTime.MinValue until Received is set.
		/// </summary>
		public virtual DateTime ReadingDate
		{
			get { return Received; }
		}
	}

	/// <summary>
	/// Same fields as GetReadingMsg, with a longer timeout that depends on polarity.
	/// </summary>
	public abstract class GetReadingoMsg : CALLEMEXUnicastMsg, ISMTReading
	{
		private Byte m_Input;
		private Polarity m_Polarity;
		private UInt32 m_Value;
		private Byte m_NodeTypeID;

		public virtual Byte Input
		{
			get { return m_Input; }
			set { m_Input = value; }
		}

		public virtual Polarity Polarity
		{
			get { return m_Polarity; }
			set { m_Polarity = value; }
		}

		public virtual UInt32 Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		public virtual Byte NodeTypeID
		{
			get { return m_NodeTypeID; }
			set { m_NodeTypeID = value; }
		}

		public GetReadingoMsg(UInt32 nodeID, Byte input, Polarity polarity) : base(nodeID)
		{
			// Replaces the 5 second default from the base constructor: Unipolar waits 30 seconds,
			// and every other polarity waits 15.
			if (polarity == Polarity.Unipolar)
				TimeoutPeriod = TimeSpan.FromSeconds(30);
			else
				TimeoutPeriod = TimeSpan.FromSeconds(15);
			Input = input;
			this.Polarity = polarity;
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetReadingo;
		}

		public virtual DateTime ReadingDate
		{
			get { return Received; }
		}
	}

	/// <summary>
	/// Each reset cause is a separate flag, all false until filled in from a reply.
	/// </summary>
	public abstract class GetResetStatusMsg : CALLEMEXUnicastMsg
	{
		private bool m_bBrownOutReset;
		private bool m_bPowerOnReset;
		private bool m_bPowerDown;
		private bool m_bWatchdogTimeout;
		private bool m_bResetInstruction;

		public GetResetStatusMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public bool BrownOutReset
		{
			get { return m_bBrownOutReset; }
			set { m_bBrownOutReset = value; }
		}

		public bool PowerOnReset
		{
			get { return m_bPowerOnReset; }
			set { m_bPowerOnReset = value; }
		}

		public bool PowerDown
		{
			get { return m_bPowerDown; }
			set { m_bPowerDown = value; }
		}

		public bool WatchdogTimeout
		{
			get { return m_bWatchdogTimeout; }
			set { m_bWatchdogTimeout = value; }
		}

		public bool ResetInstruction
		{
			get { return m_bResetInstruction; }
			set { m_bResetInstruction = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetResetStatus;
		}
	}

	/// <summary>
	/// Carries only the recipient; the command code alone names the request.
	/// </summary>
	public abstract class ResetMsg : CALLEMEXUnicastMsg
	{
		public ResetMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.Reset;
		}
	}

	public abstract class SetNodeIDMsg : CALLEMEXUnicastMsg
	{
		private UInt32 m_NewID;

		/// <summary>
		/// nodeID addresses the node under its current ID, and newID is the value it is asked to
		/// take.
		/// </summary>
		public SetNodeIDMsg(UInt32 nodeID, UInt32 newID) : base(nodeID)
		{
			NewID = newID;
		}

		public UInt32 NewID
		{
			get { return m_NewID; }
			set { m_NewID = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.SetNodeID;
		}
	}

	/// <summary>
	/// Describes a single byte write: which memory type, which address and the byte itself.
	/// </summary>
	public abstract class WriteMemoryMsg : CALLEMEXUnicastMsg
	{
		private MemoryType m_Type;
		private UInt32 m_Address;
		private Byte m_Value;

		public WriteMemoryMsg(UInt32 nodeID, MemoryType type, UInt32 address, Byte value) : base(nodeID)
		{
			Type = type;
			Address = address;
			Value = value;
		}

		public MemoryType Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public UInt32 Address
		{
			get { return m_Address; }
			set { m_Address = value; }
		}

		public Byte Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.WriteMemory;
		}
	}

	public abstract class ReadMemoryMsg : CALLEMEXUnicastMsg
	{
		private MemoryType m_Type;
		private UInt32 m_Address;
		private Byte m_Value;

		/// <summary>
		/// Value is not set here; it is the byte returned by the node.
		/// </summary>
		public ReadMemoryMsg(UInt32 nodeID, MemoryType type, UInt32 address) : base(nodeID)
		{
			Type = type;
			Address = address;
		}

		public MemoryType Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public UInt32 Address
		{
			get { return m_Address; }
			set { m_Address = value; }
		}

		public Byte Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.ReadMemory;
		}
	}

	/// <summary>
	/// Mask is a reply field and reads 0 until set.
	/// </summary>
	public abstract class GetInputToCheckMsg : CALLEMEXUnicastMsg
	{
		private UInt32 m_Mask;

		public GetInputToCheckMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public UInt32 Mask
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetInputToCheck;
		}
	}

	public abstract class SetInputToCheckMsg : CALLEMEXUnicastMsg
	{
		private UInt32 m_Mask;

		/// <summary>
		/// The mask is sent as given; these classes do not check which bits are meaningful.
		/// </summary>
		public SetInputToCheckMsg(UInt32 nodeID, UInt32 mask) : base(nodeID)
		{
			Mask = mask;
		}

		public UInt32 Mask
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.SetInputToCheck;
		}
	}

	/// <summary>
	/// Input picks the channel; Value holds the measured result once set.
	/// </summary>
	public abstract class GetNoiseMsg : CALLEMEXUnicastMsg
	{
		private Byte m_Input;
		private UInt32 m_Value;

		public GetNoiseMsg(UInt32 nodeID, Byte input) : base(nodeID)
		{
			Input = input;
		}

		public Byte Input
		{
			get { return m_Input; }
			set { m_Input = value; }
		}

		public UInt32 Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetNoise;
		}
	}
}
