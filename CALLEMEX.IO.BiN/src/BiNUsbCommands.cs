using System;

namespace CALLEMEX.IO.BiN {
/// <summary>
/// The command codes of the requests that only the BiN dongle knows; they go in byte 1 of a report
/// like the CommandType codes of the other messages.
/// </summary>
internal static class BiNCommandType
{
	public const CommandType GetRTC = (CommandType)0x50;
	public const CommandType SetRTC = (CommandType)0x51;
	public const CommandType TxFlash = (CommandType)0x52;
	public const CommandType EraseFlash = (CommandType)0x53;
	public const CommandType GetEUI = (CommandType)0x54;
	public const CommandType SetEUI = (CommandType)0x55;
	public const CommandType GetChannelMask = (CommandType)0x56;
	public const CommandType SetChannelMask = (CommandType)0x57;
	public const CommandType GetRFPower = (CommandType)0x58;
	public const CommandType SetRFPower = (CommandType)0x59;
}

/// <summary>
/// Reads a node's clock and reporting timer. The reply holds the clock in seconds since 1970 UTC
/// at 7 and the timer in milliseconds at 11.
/// </summary>
public class UsbGetRTCMsg : CALLEMEXUnicastMsg
{
	private DateTime m_time;
	private TimeSpan m_timer;

	public UsbGetRTCMsg(uint nodeID)
		: base(nodeID)
	{
	}

	/// <summary>
	/// The node's clock, in local time.
	/// </summary>
	public DateTime Time
	{
		get { return m_time; }
	}

	public TimeSpan Timer
	{
		get { return m_timer; }
	}

	public override CommandType GetCommandCode()
	{
		return BiNCommandType.GetRTC;
	}

	public unsafe override void Read(byte* pData)
	{
		m_time = Module1.bp(Module1.GetUnsigned(pData, 7));
		m_timer = TimeSpan.FromMilliseconds(Module1.GetUnsigned(pData, 11));
	}

	public unsafe override uint Write(byte* pData)
	{
		Module1.bo(pData, 2, Recipient);
		pData[6] = 0;
		return 0;
	}
}

/// <summary>
/// Sets a node's clock and reporting timer, in the layout of the UsbGetRTCMsg reply.
/// </summary>
public class UsbSetRTCMsg : CALLEMEXUnicastMsg
{
	private TimeSpan m_timer;
	private DateTime m_time;

	public UsbSetRTCMsg(uint nodeID, TimeSpan timer, DateTime time)
		: base(nodeID)
	{
		m_timer = timer;
		m_time = time;
	}

	public override CommandType GetCommandCode()
	{
		return BiNCommandType.SetRTC;
	}

	public unsafe override uint Write(byte* pData)
	{
		Module1.bo(pData, 2, Recipient);
		pData[6] = 8;
		Module1.bo(pData, 7, Module1.bq(m_time));
		Module1.bo(pData, 11, (uint)m_timer.TotalMilliseconds);
		return 8;
	}
}

/// <summary>
/// Asks the dongle to have a remote node send its flash log again; the log then arrives as
/// UsbLogReadingoMsg. The remote node ID goes in two bytes at 7.
/// </summary>
public class UsbTxFlashMsg : CALLEMEXUnicastMsg
{
	private ushort m_remoteNodeID;

	public UsbTxFlashMsg(uint nodeID, ushort remoteNodeID)
		: base(nodeID)
	{
		m_remoteNodeID = remoteNodeID;
	}

	public ushort RemoteNodeID
	{
		get { return m_remoteNodeID; }
	}

	public override CommandType GetCommandCode()
	{
		return BiNCommandType.TxFlash;
	}

	public unsafe override uint Write(byte* pData)
	{
		Module1.bo(pData, 2, Recipient);
		pData[6] = 2;
		pData[7] = (byte)(m_remoteNodeID >> 8);
		pData[8] = (byte)m_remoteNodeID;
		return 2;
	}
}

/// <summary>
/// Asks the dongle to have a remote node erase its flash log.
/// </summary>
public class UsbEraseFlashMsg : UsbTxFlashMsg
{
	public UsbEraseFlashMsg(uint nodeID, ushort remoteNodeID)
		: base(nodeID, remoteNodeID)
	{
	}

	public override CommandType GetCommandCode()
	{
		return BiNCommandType.EraseFlash;
	}
}

/// <summary>
/// Reads a node's 64-bit EUI, which the reply holds at 7.
/// </summary>
public class UsbGetEUIMsg : CALLEMEXUnicastMsg
{
	private ulong m_eui;

	public UsbGetEUIMsg(uint nodeID)
		: base(nodeID)
	{
	}

	public ulong EUI
	{
		get { return m_eui; }
	}

	public override CommandType GetCommandCode()
	{
		return BiNCommandType.GetEUI;
	}

	public unsafe override void Read(byte* pData)
	{
		m_eui = ((ulong)Module1.GetUnsigned(pData, 7) << 32) | Module1.GetUnsigned(pData, 11);
	}

	public unsafe override uint Write(byte* pData)
	{
		Module1.bo(pData, 2, Recipient);
		pData[6] = 0;
		return 0;
	}
}

/// <summary>
/// Sets a node's EUI; 32 bits are sent.
/// </summary>
public class UsbSetEUIMsg : CALLEMEXUnicastMsg
{
	private uint m_eui;

	public UsbSetEUIMsg(uint nodeID)
		: base(nodeID)
	{
	}

	public uint EUI
	{
		get { return m_eui; }
		set { m_eui = value; }
	}

	public override CommandType GetCommandCode()
	{
		return BiNCommandType.SetEUI;
	}

	public unsafe override uint Write(byte* pData)
	{
		Module1.bo(pData, 2, Recipient);
		pData[6] = 4;
		Module1.bo(pData, 7, m_eui);
		return 4;
	}
}

/// <summary>
/// Reads the radio channels a node may use: bit n stands for channel n (11 to 26).
/// </summary>
public class UsbGetChannelMaskMsg : CALLEMEXUnicastMsg
{
	private uint m_channelMask;

	public UsbGetChannelMaskMsg(uint nodeID)
		: base(nodeID)
	{
	}

	public uint ChannelMask
	{
		get { return m_channelMask; }
	}

	public override CommandType GetCommandCode()
	{
		return BiNCommandType.GetChannelMask;
	}

	public unsafe override void Read(byte* pData)
	{
		m_channelMask = Module1.GetUnsigned(pData, 7);
	}

	public unsafe override uint Write(byte* pData)
	{
		Module1.bo(pData, 2, Recipient);
		pData[6] = 0;
		return 0;
	}
}

public class UsbSetChannelMaskMsg : CALLEMEXUnicastMsg
{
	private uint m_channelMask;

	public UsbSetChannelMaskMsg(uint nodeID)
		: base(nodeID)
	{
	}

	public uint ChannelMask
	{
		get { return m_channelMask; }
		set { m_channelMask = value; }
	}

	public override CommandType GetCommandCode()
	{
		return BiNCommandType.SetChannelMask;
	}

	public unsafe override uint Write(byte* pData)
	{
		Module1.bo(pData, 2, Recipient);
		pData[6] = 4;
		Module1.bo(pData, 7, m_channelMask);
		return 4;
	}
}

/// <summary>
/// Reads a node's raw transmit power byte (see the diagnostics control's rawToDBM).
/// </summary>
public class UsbGetRFPowerMsg : CALLEMEXUnicastMsg
{
	private byte m_power;

	public UsbGetRFPowerMsg(uint nodeID)
		: base(nodeID)
	{
	}

	public byte Power
	{
		get { return m_power; }
	}

	public override CommandType GetCommandCode()
	{
		return BiNCommandType.GetRFPower;
	}

	public unsafe override void Read(byte* pData)
	{
		m_power = pData[7];
	}

	public unsafe override uint Write(byte* pData)
	{
		Module1.bo(pData, 2, Recipient);
		pData[6] = 0;
		return 0;
	}
}

public class UsbSetRFPowerMsg : CALLEMEXUnicastMsg
{
	private byte m_power;

	public UsbSetRFPowerMsg(uint nodeID)
		: base(nodeID)
	{
	}

	public byte Power
	{
		get { return m_power; }
		set { m_power = value; }
	}

	public override CommandType GetCommandCode()
	{
		return BiNCommandType.SetRFPower;
	}

	public unsafe override uint Write(byte* pData)
	{
		Module1.bo(pData, 2, Recipient);
		pData[6] = 1;
		pData[7] = m_power;
		return 1;
	}
}
}
