// Stand-in for a wireless node (or the dongle's own node): the settings, memory, clock, log and
// firmware image that the USB requests read and change, and sensor inputs whose readings drift
// with time.
using System;
using System.Collections.Generic;

namespace UsbDongle
{
	internal class Node
	{
		/// <summary>
		/// Number of sensor inputs, 0 and 1.
		/// </summary>
		public const int Inputs = 2;

		/// <summary>
		/// The log keeps at most this many readings per input, as the offset in a log report is
		/// one byte.
		/// </summary>
		private const int LogLength = 256;

		private static readonly Random s_random = new Random();

		public uint ID;
		public uint TimerMs;
		public DateTime NextReport;
		public byte Channel = 15;
		public ushort PAN = 0x0100;
		public uint ChannelMask = 0x07FFF800;
		public byte RFPower;
		public ulong EUI;
		public bool Led;
		public TimeSpan ClockOffset = TimeSpan.Zero;
		public readonly ushort FirmwareVersion;
		public readonly Dictionary<uint, byte>[] Memory = { new Dictionary<uint, byte>(), new Dictionary<uint, byte>(), new Dictionary<uint, byte>(), new Dictionary<uint, byte>() };

		/// <summary>
		/// The bytes of a remote upgrade image written so far, by device address.
		/// </summary>
		public readonly SortedDictionary<uint, byte> Image = new SortedDictionary<uint, byte>();
		public uint ImageAddress;

		/// <summary>
		/// Logged readings as (input, value), oldest first.
		/// </summary>
		public readonly List<KeyValuePair<byte, uint>> Log = new List<KeyValuePair<byte, uint>>();

		public Node(uint id, uint timerMs, ushort firmwareVersion)
		{
			ID = id;
			TimerMs = timerMs;
			FirmwareVersion = firmwareVersion;
			EUI = 0x0004A30000000000UL | id;
			NextReport = DateTime.UtcNow.AddMilliseconds(timerMs);
			// A node has been logging before the dongle came up.
			for (int i = 0; i < 3; i++)
			{
				for (byte input = 0; input < Inputs; input++)
				{
					AddToLog(input, Reading(input));
				}
			}
		}

		/// <summary>
		/// The input's value now: a level of its own that swings slowly, plus a little noise.
		/// </summary>
		public uint Reading(byte input)
		{
			double minutes = (DateTime.UtcNow - DateTime.Today.ToUniversalTime()).TotalMinutes;
			double swing = 500 * Math.Sin(minutes * Math.PI / 5 + ID + input);
			lock (s_random)
			{
				return (uint)(10000 + 1000 * input + 10 * ID + swing + s_random.Next(10));
			}
		}

		public uint Noise(byte input)
		{
			lock (s_random)
			{
				return (uint)s_random.Next(1, 30);
			}
		}

		public void AddToLog(byte input, uint value)
		{
			Log.Add(new KeyValuePair<byte, uint>(input, value));
			if (Log.Count > LogLength * Inputs)
			{
				Log.RemoveAt(0);
			}
		}

		/// <summary>
		/// Memory reads 0 where nothing was written.
		/// </summary>
		public byte ReadMemory(byte type, uint address)
		{
			byte value;
			Memory[type & 3].TryGetValue(address, out value);
			return value;
		}

		/// <summary>
		/// The CRC-32 (reflected, polynomial 0xEDB88320, started at 0xFFFFFFFF, not inverted at the
		/// end) of the image bytes written in [start, end) and then in the configuration page
		/// [0xDD00, 0xDDF0), in address order. Addresses never written are not counted.
		/// </summary>
		public uint ImageCrc(uint start, uint end)
		{
			uint crc = 0xFFFFFFFF;
			foreach (KeyValuePair<uint, byte> b in Image)
			{
				if (b.Key >= start && b.Key < end)
				{
					crc = Crc(crc, b.Value);
				}
			}
			foreach (KeyValuePair<uint, byte> b in Image)
			{
				if (b.Key >= 0xDD00 && b.Key < 0xDDF0)
				{
					crc = Crc(crc, b.Value);
				}
			}
			return crc;
		}

		private static uint Crc(uint crc, byte value)
		{
			crc ^= value;
			for (int k = 0; k < 8; k++)
			{
				crc = ((crc & 1) != 0) ? (0xEDB88320 ^ (crc >> 1)) : (crc >> 1);
			}
			return crc;
		}
	}
}
