using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.IO
{
	/// <summary>
	/// Raised by a CallemexIOStreamAdapter for every message its stream returns; msg is null once
	/// the stream has ended.
	/// </summary>
	public delegate void CALLEMEXReceivedHandler(CallemexIOStreamAdapter adapter, CALLEMEXMsg msg);

	/// <summary>
	/// Asked by a stream when a node requests its mailbox command; the handler fills in the
	/// request's NetworkCommand and Timer, and the stream sends it back to the node.
	/// </summary>
	public delegate void ProvideNwkCmd(NwkCmdReqMsg request);

	/// <summary>
	/// A device that exchanges CALLEMEX messages with the nodes behind it.
	/// </summary>
	public interface ICallemexIOStream
	{
		/// <summary>
		/// The device's own unique name; it is stored as the device's ID.
		/// </summary>
		string Name { get; }

		bool Connected { get; }

		/// <summary>
		/// Returns 1 when connected and -1 when the device could not be opened.
		/// </summary>
		int Connect();

		int Disconnect();

		/// <summary>
		/// True when devicePath names this device.
		/// </summary>
		bool DeviceRemoved(string devicePath);

		void Initialize(ISettingsManager settingsManager);

		/// <summary>
		/// Blocks until a message arrives; null marks the end of the stream.
		/// </summary>
		CALLEMEXMsg Receive();

		/// <summary>
		/// Returns null when nothing arrives within timeout.
		/// </summary>
		CALLEMEXMsg Receive(TimeSpan timeout);

		/// <summary>
		/// Queues msg; its reply, or a CALLEMEXTimeoutMsg, later comes through Receive.
		/// </summary>
		void Send(CALLEMEXUnicastMsg msg);

		/// <summary>
		/// Returns once msg holds its reply; throws TimeoutException after msg.TimeoutPeriod.
		/// </summary>
		void SendBlocking(CALLEMEXUnicastMsg msg);

		/// <summary>
		/// Returns once msg.TimeoutPeriod has passed; the replies are gathered on msg.
		/// </summary>
		void Broadcast(CALLEMEXBroadcastMsg msg);

		/// <summary>
		/// The device's own diagnostics screen; null when it has none.
		/// </summary>
		Control CreateDiagnosticsControl(bool superUser);
	}

	/// <summary>
	/// A bus device whose nodes are polled by a scheduler rather than reporting on their own.
	/// </summary>
	public interface ICallemexSchedulableIOStream : ICallemexIOStream
	{
		/// <summary>
		/// The request that polls one input of a node; its reply, sent with Send, comes back
		/// through Receive as the reading.
		/// </summary>
		GetReadingMsg CreateGetReadingMsg(UInt32 nodeID, Byte input);
	}

	/// <summary>
	/// A device plug-in: it finds its devices and hands out one stream for each.
	/// </summary>
	public interface IPlugin
	{
		string Name { get; }

		void Initialize(ISettingsManager settingsManager);

		IEnumerable<ICallemexIOStream> GetDevices();

		/// <summary>
		/// Returns the new stream for devicePath, or null when the device is not this plug-in's.
		/// </summary>
		ICallemexIOStream DeviceAdded(string devicePath);

		/// <summary>
		/// Returns the stream that devicePath named, or null.
		/// </summary>
		ICallemexIOStream DeviceRemoved(string devicePath);

		void Cleanup();
	}

	/// <summary>
	/// Stores the settings of one IO plug-in or device.
	/// </summary>
	public interface ISettingsManager
	{
		/// <summary>
		/// Null when nothing has been stored yet.
		/// </summary>
		XmlDocument Settings { get; set; }
	}

	/// <summary>
	/// A dongle that keeps the network's reporting timer and hands out mailbox commands.
	/// </summary>
	public interface INetworkProvider
	{
		ProvideNwkCmd NetworkProvider { get; set; }

		TimeSpan GetAutonomousTimer();

		void SetAutonomousTimer(TimeSpan timer);
	}

	/// <summary>
	/// Marks a stream that can configure WiDAQ nodes (ID, channel, PAN, memory, readings).
	/// </summary>
	public interface IWiDAQConfig
	{
	}

	/// <summary>
	/// One sensor reading, ready to be stored.
	/// </summary>
	public interface ISMTReading
	{
		UInt32 Recipient { get; }

		Byte Input { get; }

		Byte NodeTypeID { get; }

		UInt32 Value { get; }

		DateTime ReadingDate { get; }
	}

	/// <summary>
	/// A broadcast that collects the IDs of the nodes that answer it.
	/// </summary>
	public interface IIdentifyBroadcastMsg
	{
		IList<UInt32> Results { get; set; }
	}

	/// <summary>
	/// A stream that knows the names of its nodes and sensors.
	/// </summary>
	public interface ICallemexNameProvider
	{
		string GetNodeName(UInt32 nodeID);

		string GetSensorName(UInt32 nodeID, Byte input);
	}

	/// <summary>
	/// A stream that knows the type of its sensors; found is false when it does not know this one.
	/// </summary>
	public interface ICallemexSensorTypeProvider
	{
		SensorTypeEnum GetSensorType(UInt32 nodeID, Byte input, out bool found);
	}
}
