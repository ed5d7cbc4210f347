using System;
using System.Collections.Generic;

namespace CALLEMEX.IO
{
	#region Broadcast and query messages

	/// <summary>
	/// Sent to every node at once; each node's answer is handed to Read(sender, pData) until the
	/// message's TimeoutPeriod has passed.
	/// </summary>
	public abstract class CALLEMEXBroadcastMsg : CALLEMEXMsg
	{
		public CALLEMEXBroadcastMsg()
		{
		}

		/// <summary>
		/// Default ignores the answer of sender.
		/// </summary>
		public virtual unsafe void Read(UInt32 sender, byte* pData)
		{
		}
	}

	/// <summary>
	/// The answer to a node's own request: a stream sends it at once and waits for no reply.
	/// </summary>
	public abstract class CALLEMEXQueryMsg : CALLEMEXUnicastMsg
	{
		public CALLEMEXQueryMsg(UInt32 nodeID) : base(nodeID)
		{
		}
	}

	/// <summary>
	/// A node asks for the time; Write sends it the current time.
	/// </summary>
	public abstract class SyncTimeMsg : CALLEMEXQueryMsg
	{
		public SyncTimeMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.SyncTime;
		}
	}

	/// <summary>
	/// A node asks for its mailbox command; the network provider fills in NetworkCommand and Timer.
	/// </summary>
	public abstract class NwkCmdReqMsg : CALLEMEXQueryMsg
	{
		private Byte m_NetworkCommand;
		private UInt32 m_Timer;

		public NwkCmdReqMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public Byte NetworkCommand
		{
			get { return m_NetworkCommand; }
			set { m_NetworkCommand = value; }
		}

		public UInt32 Timer
		{
			get { return m_Timer; }
			set { m_Timer = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.NwkCmdReq;
		}
	}

	#endregion

	#region Messages a node sends on its own

	/// <summary>
	/// A reading that a node sends on its own timer. It carries no node type, so NodeTypeID stays
	/// 0 (an autonomous node) unless it is set.
	/// </summary>
	public abstract class AutonomousReadingMsg : CALLEMEXMsg, ISMTReading
	{
		private Byte m_Input;
		private Polarity m_Polarity;
		private UInt32 m_Value;
		private Byte m_NodeTypeID;

		public AutonomousReadingMsg(UInt32 nodeID) : base(nodeID)
		{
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

		/// <summary>
		/// The reading is dated by Received.
		/// </summary>
		public virtual DateTime ReadingDate
		{
			get { return Received; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.AutonomousReading;
		}
	}

	/// <summary>
	/// Tells the node's reporting timer ahead of the readings of its log.
	/// </summary>
	public abstract class LogHeaderMsg : CALLEMEXMsg
	{
		private UInt32 m_Timer;

		public LogHeaderMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public UInt32 Timer
		{
			get { return m_Timer; }
			set { m_Timer = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.LogHeader;
		}
	}

	/// <summary>
	/// One logged reading; Offset counts timer periods back from the node's newest reading.
	/// </summary>
	public abstract class LogReadingoMsg : CALLEMEXMsg
	{
		private Byte m_Input;
		private Polarity m_Polarity;
		private UInt32 m_Value;
		private UInt32 m_Offset;

		public LogReadingoMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public Byte Input
		{
			get { return m_Input; }
			set { m_Input = value; }
		}

		public Polarity Polarity
		{
			get { return m_Polarity; }
			set { m_Polarity = value; }
		}

		public UInt32 Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		public UInt32 Offset
		{
			get { return m_Offset; }
			set { m_Offset = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.LogReadingo;
		}
	}

	/// <summary>
	/// The node starts sending its log of numReadings readings.
	/// </summary>
	public abstract class StartLogMsg : CALLEMEXMsg
	{
		protected UInt16 numReadings;

		public StartLogMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public UInt16 NumReadings
		{
			get { return numReadings; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.StartLog;
		}
	}

	public abstract class EndLogMsg : CALLEMEXMsg
	{
		public EndLogMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.EndLog;
		}
	}

	/// <summary>
	/// The node failed to send its log.
	/// </summary>
	public abstract class ErrSendLogMsg : CALLEMEXMsg
	{
		public ErrSendLogMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.ErrSendLog;
		}
	}

	public abstract class EnterDiagnosticsMsg : CALLEMEXMsg
	{
		public EnterDiagnosticsMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.EnterDiagnostics;
		}
	}

	public abstract class ExitDiagnosticsMsg : CALLEMEXMsg
	{
		public ExitDiagnosticsMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.ExitDiagnostics;
		}
	}

	/// <summary>
	/// The node's reporting timer has changed to NewTimer.
	/// </summary>
	public abstract class TimerChangedMsg : CALLEMEXMsg
	{
		protected TimeSpan newTimer;

		public TimerChangedMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public TimeSpan NewTimer
		{
			get { return newTimer; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.TimerChanged;
		}
	}

	/// <summary>
	/// The node's timer and clock have changed; Time is in UTC.
	/// </summary>
	public abstract class RTCChangedMsg : CALLEMEXMsg
	{
		private DateTime m_Time;
		private TimeSpan m_Timer;

		public RTCChangedMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public DateTime Time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		public TimeSpan Timer
		{
			get { return m_Timer; }
			set { m_Timer = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.RTCChanged;
		}
	}

	/// <summary>
	/// Several readings in one message; each is stored on its own.
	/// </summary>
	public abstract class MultiReadingMsg : CALLEMEXMsg
	{
		public MultiReadingMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public abstract IEnumerable<ISMTReading> GetReadings();

		public override CommandType GetCommandCode()
		{
			return CommandType.MultiReading;
		}
	}

	#endregion

	#region Timers, radio settings and clock

	/// <summary>
	/// Timer is the node's reporting period in milliseconds.
	/// </summary>
	public abstract class GetAutonomousTimerMsg : CALLEMEXUnicastMsg
	{
		private UInt32 m_Timer;

		public GetAutonomousTimerMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public UInt32 Timer
		{
			get { return m_Timer; }
			set { m_Timer = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetAutonomousTimer;
		}
	}

	public abstract class SetAutonomousTimerMsg : CALLEMEXUnicastMsg
	{
		private UInt32 m_Timer;

		public SetAutonomousTimerMsg(UInt32 nodeID, UInt32 timer) : base(nodeID)
		{
			Timer = timer;
		}

		public UInt32 Timer
		{
			get { return m_Timer; }
			set { m_Timer = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.SetAutonomousTimer;
		}
	}

	public abstract class GetDiscoverTimerMsg : CALLEMEXUnicastMsg
	{
		private UInt32 m_Timer;

		public GetDiscoverTimerMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public UInt32 Timer
		{
			get { return m_Timer; }
			set { m_Timer = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetDiscoverTimer;
		}
	}

	public abstract class SetDiscoverTimerMsg : CALLEMEXUnicastMsg
	{
		private UInt32 m_Timer;

		public SetDiscoverTimerMsg(UInt32 nodeID, UInt32 timer) : base(nodeID)
		{
			Timer = timer;
		}

		public UInt32 Timer
		{
			get { return m_Timer; }
			set { m_Timer = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.SetDiscoverTimer;
		}
	}

	public abstract class GetChannelMsg : CALLEMEXUnicastMsg
	{
		protected Byte channel;

		public GetChannelMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public Byte Channel
		{
			get { return channel; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetChannel;
		}
	}

	public abstract class SetChannelMsg : CALLEMEXUnicastMsg
	{
		protected Byte channel;

		public SetChannelMsg(UInt32 nodeID, Byte channel) : base(nodeID)
		{
			this.channel = channel;
		}

		public Byte Channel
		{
			get { return channel; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.SetChannel;
		}
	}

	public abstract class GetPANMsg : CALLEMEXUnicastMsg
	{
		protected UInt16 pan;

		public GetPANMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public UInt16 PAN
		{
			get { return pan; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetPAN;
		}
	}

	public abstract class SetPANMsg : CALLEMEXUnicastMsg
	{
		private UInt16 m_PAN;

		public SetPANMsg(UInt32 nodeID, UInt16 pan) : base(nodeID)
		{
			m_PAN = pan;
		}

		public UInt16 PAN
		{
			get { return m_PAN; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.SetPAN;
		}
	}

	/// <summary>
	/// Value is the node's clock, filled from the reply.
	/// </summary>
	public abstract class GetTimeMsg : CALLEMEXUnicastMsg
	{
		protected DateTime value;

		public GetTimeMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public DateTime Value
		{
			get { return value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.GetTime;
		}
	}

	public abstract class SetTimeMsg : CALLEMEXUnicastMsg
	{
		private DateTime m_Value;

		public SetTimeMsg(UInt32 nodeID, DateTime value) : base(nodeID)
		{
			m_Value = value;
		}

		public DateTime Value
		{
			get { return m_Value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.SetTime;
		}
	}

	/// <summary>
	/// Acknowledges a node's key press.
	/// </summary>
	public abstract class AckKeyMsg : CALLEMEXUnicastMsg
	{
		private Byte m_AckNum;

		public AckKeyMsg(UInt32 nodeID, Byte ackNum) : base(nodeID)
		{
			m_AckNum = ackNum;
		}

		public Byte AckNum
		{
			get { return m_AckNum; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.AckKey;
		}
	}

	#endregion

	#region Remote upgrade

	/// <summary>
	/// Carries Length bytes of a firmware image, d1 first.
	/// </summary>
	public abstract class RUWriteImageDataMsg : CALLEMEXUnicastMsg
	{
		private Byte m_Length;

		public Byte d1;
		public Byte d2;
		public Byte d3;
		public Byte d4;
		public Byte d5;
		public Byte d6;
		public Byte d7;
		public Byte d8;

		public RUWriteImageDataMsg(UInt32 nodeID, Byte length) : base(nodeID)
		{
			m_Length = length;
		}

		public Byte Length
		{
			get { return m_Length; }
			set { m_Length = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.RUWriteImageData;
		}
	}

	/// <summary>
	/// Sets where the next image data goes; RetrAddress is the address the node echoes back.
	/// </summary>
	public abstract class RUSetAddressMsg : CALLEMEXUnicastMsg
	{
		private UInt32 m_Address;
		private UInt32 m_RetrAddress;

		public RUSetAddressMsg(UInt32 nodeID, UInt32 address) : base(nodeID)
		{
			m_Address = address;
		}

		public UInt32 Address
		{
			get { return m_Address; }
		}

		public UInt32 RetrAddress
		{
			get { return m_RetrAddress; }
			set { m_RetrAddress = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.RUSetAddress;
		}
	}

	/// <summary>
	/// Status is the node's answer; 0 means it is ready for the upgrade.
	/// </summary>
	public abstract class RUEnterUpgradeModeMsg : CALLEMEXUnicastMsg
	{
		private Byte m_Status;

		public RUEnterUpgradeModeMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public Byte Status
		{
			get { return m_Status; }
			set { m_Status = value; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.RUEnterUpgradeMode;
		}
	}

	/// <summary>
	/// crc is the node's checksum of the image from StartAddress to EndAddress.
	/// </summary>
	public abstract class RUGetCRCMsg : CALLEMEXUnicastMsg
	{
		private UInt16 m_StartAddress;
		private UInt16 m_EndAddress;

		public UInt32 crc;

		public RUGetCRCMsg(UInt32 nodeID, UInt16 startAddress, UInt16 endAddress) : base(nodeID)
		{
			m_StartAddress = startAddress;
			m_EndAddress = endAddress;
		}

		public UInt16 StartAddress
		{
			get { return m_StartAddress; }
		}

		public UInt16 EndAddress
		{
			get { return m_EndAddress; }
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.RUGetCRC;
		}
	}

	public abstract class RUProgramImageMsg : CALLEMEXUnicastMsg
	{
		public RUProgramImageMsg(UInt32 nodeID) : base(nodeID)
		{
		}

		public override CommandType GetCommandCode()
		{
			return CommandType.RUProgramImage;
		}
	}

	#endregion
}
