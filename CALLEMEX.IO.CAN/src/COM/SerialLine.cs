using System;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace CALLEMEX.IO.CAN.COM
{
	/// <summary>
	/// The serial line to a CAN adapter, 8N1 with no handshake. On Windows it is a SerialPort. On
	/// other systems the port is opened through the C library and set to raw mode with termios:
	/// Mono's SerialPort sets the modem lines with an ioctl that a pseudo-terminal refuses on
	/// current kernels, and then fails to open it.
	/// </summary>
	internal sealed class SerialLine : IDisposable
	{
		#region Fields

		private readonly string m_portName;
		private readonly int m_baudRate;
		private SerialPort m_port;
		private int m_fd = -1;

		#endregion

		/// <summary>
		/// portName is a Windows port name such as COM3, or a device path such as /dev/ttyUSB0.
		/// </summary>
		public SerialLine(string portName, int baudRate)
		{
			m_portName = portName;
			m_baudRate = baudRate;
		}

		/// <summary>
		/// Throws IOException or UnauthorizedAccessException when the port cannot be opened.
		/// </summary>
		public void Open()
		{
			if (Environment.OSVersion.Platform != PlatformID.Unix)
			{
				m_port = new SerialPort(m_portName, m_baudRate, Parity.None, 8, StopBits.One);
				m_port.Open();
				return;
			}
			m_fd = open(m_portName, O_RDWR | O_NOCTTY);
			if (m_fd < 0)
			{
				throw new IOException(string.Format("Could not open {0}: {1}", m_portName, new Win32Exception(Marshal.GetLastWin32Error()).Message));
			}
			// termios is handled as an opaque block that the C library fills and edits.
			byte[] termios = new byte[256];
			if (tcgetattr(m_fd, termios) != 0 || cfsetspeed(termios, SpeedCode(m_baudRate)) != 0)
			{
				Close();
				throw new IOException(string.Format("{0} is not a serial port", m_portName));
			}
			cfmakeraw(termios);
			tcsetattr(m_fd, TCSANOW, termios);
		}

		/// <summary>
		/// Waits up to timeout milliseconds for bytes; returns how many were read, 0 when none came.
		/// Throws IOException when the line has failed.
		/// </summary>
		public int Read(byte[] buffer, int timeout)
		{
			if (m_port != null)
			{
				m_port.ReadTimeout = timeout;
				try
				{
					return m_port.Read(buffer, 0, buffer.Length);
				}
				catch (TimeoutException)
				{
					return 0;
				}
			}
			PollFd pfd = new PollFd();
			pfd.fd = m_fd;
			pfd.events = POLLIN;
			int ready = poll(ref pfd, 1, timeout);
			// A signal that interrupts the wait (EINTR) counts as a wait with nothing read.
			if (ready == 0 || (ready < 0 && Marshal.GetLastWin32Error() == EINTR))
			{
				return 0;
			}
			long count = ready < 0 ? -1 : (long)read(m_fd, buffer, (IntPtr)buffer.Length);
			if (count <= 0)
			{
				throw new IOException(string.Format("Reading {0} failed", m_portName));
			}
			return (int)count;
		}

		public void Write(byte[] buffer, int count)
		{
			if (m_port != null)
			{
				m_port.Write(buffer, 0, count);
				return;
			}
			int done = 0;
			while (done < count)
			{
				byte[] rest = new byte[count - done];
				Array.Copy(buffer, done, rest, 0, rest.Length);
				long written = (long)write(m_fd, rest, (IntPtr)rest.Length);
				if (written <= 0)
				{
					throw new IOException(string.Format("Writing {0} failed", m_portName));
				}
				done += (int)written;
			}
		}

		public void Close()
		{
			if (m_port != null)
			{
				m_port.Close();
				m_port = null;
			}
			if (m_fd >= 0)
			{
				close(m_fd);
				m_fd = -1;
			}
		}

		public void Dispose()
		{
			Close();
		}

		#region C library

		private const int O_RDWR = 2;
		private const int O_NOCTTY = 0x100;
		private const int TCSANOW = 0;
		private const short POLLIN = 1;
		private const int EINTR = 4;

		[StructLayout(LayoutKind.Sequential)]
		private struct PollFd
		{
			public int fd;
			public short events;
			public short revents;
		}

		/// <summary>
		/// The termios speed code of a baud rate; the codes from 57600 up are numbered on from 4097.
		/// </summary>
		private static uint SpeedCode(int baudRate)
		{
			int[] low = { 0, 50, 75, 110, 134, 150, 200, 300, 600, 1200, 1800, 2400, 4800, 9600, 19200, 38400 };
			int[] high = { 57600, 115200, 230400, 460800, 500000, 576000, 921600 };
			int index = Array.IndexOf(low, baudRate);
			if (index >= 0)
			{
				return (uint)index;
			}
			index = Array.IndexOf(high, baudRate);
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("baudRate");
			}
			return (uint)(4097 + index);
		}

		[DllImport("libc", SetLastError = true)]
		private static extern int open(string pathname, int flags);

		[DllImport("libc")]
		private static extern int close(int fd);

		[DllImport("libc")]
		private static extern int tcgetattr(int fd, byte[] termios);

		[DllImport("libc")]
		private static extern int tcsetattr(int fd, int optionalActions, byte[] termios);

		[DllImport("libc")]
		private static extern void cfmakeraw(byte[] termios);

		[DllImport("libc")]
		private static extern int cfsetspeed(byte[] termios, uint speed);

		[DllImport("libc", SetLastError = true)]
		private static extern int poll(ref PollFd fds, uint nfds, int timeout);

		[DllImport("libc", SetLastError = true)]
		private static extern IntPtr read(int fd, byte[] buf, IntPtr count);

		[DllImport("libc", SetLastError = true)]
		private static extern IntPtr write(int fd, byte[] buf, IntPtr count);

		#endregion
	}
}
