using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace CALLEMEX.IO.CAN.COM
{
	/// <summary>
	/// A Lawicel CAN adapter (CANUSB, CAN232) on a serial line. It speaks the adapter's ASCII
	/// protocol: each command ends with CR and is answered with CR, or BEL when refused; a frame
	/// with a 29-bit identifier is sent as T, eight hex digits of identifier, the length digit and
	/// two hex digits a byte, and received frames arrive in the same form.
	/// </summary>
	internal sealed class LawicelAdapter : IDisposable
	{
		#region Fields

		/// <summary>
		/// CAN232's default line speed; CANUSB ignores it.
		/// </summary>
		private const int BaudRate = 57600;

		/// <summary>
		/// S4 is 125 kbit/s on the bus.
		/// </summary>
		private const string BitrateCommand = "S4";

		private const byte CR = 13;
		private const byte BEL = 7;

		private readonly SerialLine m_line;
		private readonly byte[] m_readBuffer = new byte[256];
		private int m_readCount;
		private int m_readIndex;
		private readonly StringBuilder m_lineText = new StringBuilder();

		#endregion

		public LawicelAdapter(string portName)
		{
			m_line = new SerialLine(portName, BaudRate);
		}

		/// <summary>
		/// Opens the line, sets the bit rate and opens the CAN channel. Throws IOException when the
		/// port cannot be opened or the adapter refuses or does not answer.
		/// </summary>
		public void Open()
		{
			m_line.Open();
			try
			{
				// Empty commands clear whatever half-typed command the adapter holds, and their
				// answers are let go by before the real commands; a channel left open by an
				// earlier session is closed before its bit rate is set.
				WriteText("\r\r\r");
				DateTime drained = DateTime.UtcNow.AddMilliseconds(100);
				while (ReadLine(drained) != null)
				{
				}
				Command("C", false);
				Command(BitrateCommand, true);
				Command("O", true);
			}
			catch
			{
				m_line.Close();
				throw;
			}
		}

		/// <summary>
		/// Closes the CAN channel and the line; an adapter that has gone is ignored.
		/// </summary>
		public void Close()
		{
			try
			{
				WriteText("C\r");
			}
			catch (IOException)
			{
			}
			m_line.Close();
		}

		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Sends one frame with a 29-bit identifier; the adapter's acknowledgement is skipped by
		/// Read.
		/// </summary>
		public void Write(uint id, byte[] data, int length)
		{
			StringBuilder text = new StringBuilder("T");
			text.Append((id & 0x1FFFFFFF).ToString("X8"));
			text.Append(length);
			for (int i = 0; i < length; i++)
			{
				text.Append(data[i].ToString("X2"));
			}
			text.Append('\r');
			WriteText(text.ToString());
		}

		/// <summary>
		/// Waits up to timeout milliseconds for a received frame; data gets its bytes and the rest
		/// of it zeros. Returns the frame length, or -1 when no frame came. Throws IOException when
		/// the line has failed.
		/// </summary>
		public int Read(int timeout, out uint id, byte[] data)
		{
			DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
			string line;
			while ((line = ReadLine(end)) != null)
			{
				int length = ParseFrame(line, out id, data);
				if (length >= 0)
				{
					return length;
				}
			}
			id = 0;
			return -1;
		}

		#region Helpers

		private void WriteText(string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			m_line.Write(bytes, bytes.Length);
		}

		/// <summary>
		/// Sends a command and waits a second for its answer; frames received meanwhile are
		/// dropped.
		/// </summary>
		private void Command(string command, bool mustSucceed)
		{
			WriteText(command + "\r");
			DateTime end = DateTime.UtcNow.AddSeconds(1);
			string line;
			while ((line = ReadLine(end)) != null)
			{
				if (line == "")
				{
					return;
				}
				if (line == "\a")
				{
					break;
				}
			}
			if (mustSucceed)
			{
				throw new IOException(string.Format("The CAN adapter did not accept the command {0}", command));
			}
		}

		/// <summary>
		/// The next answer or frame without its CR; a BEL is an answer of its own. Returns null when
		/// end passes first.
		/// </summary>
		private string ReadLine(DateTime end)
		{
			while (true)
			{
				while (m_readIndex < m_readCount)
				{
					byte b = m_readBuffer[m_readIndex++];
					if (b == BEL)
					{
						m_lineText.Length = 0;
						return "\a";
					}
					if (b == CR)
					{
						string line = m_lineText.ToString();
						m_lineText.Length = 0;
						return line;
					}
					m_lineText.Append((char)b);
				}
				int wait = (int)(end - DateTime.UtcNow).TotalMilliseconds;
				if (wait <= 0)
				{
					return null;
				}
				m_readIndex = 0;
				m_readCount = m_line.Read(m_readBuffer, wait);
			}
		}

		/// <summary>
		/// Returns the length of a frame line (t with 3 identifier digits or T with 8), or -1 for
		/// anything else, such as the z and Z acknowledgements of sent frames.
		/// </summary>
		private static int ParseFrame(string line, out uint id, byte[] data)
		{
			id = 0;
			int idDigits = line.StartsWith("T") ? 8 : (line.StartsWith("t") ? 3 : 0);
			int length;
			if (idDigits == 0 || line.Length < idDigits + 2 ||
				!uint.TryParse(line.Substring(1, idDigits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out id) ||
				!int.TryParse(line.Substring(idDigits + 1, 1), out length) || length > 8 ||
				line.Length < idDigits + 2 + 2 * length)
			{
				Debug.WriteLineIf(line.Length > 0 && line[0] != 'z' && line[0] != 'Z', "Lawicel: unreadable line " + line);
				return -1;
			}
			Array.Clear(data, 0, data.Length);
			for (int i = 0; i < length; i++)
			{
				data[i] = byte.Parse(line.Substring(idDigits + 2 + 2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			}
			return length;
		}

		#endregion
	}
}
