using System;
using System.Collections.Generic;
using System.IO;
using UsbDongle;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// A fresh folder for the USB host stand-in to find dongles in, with stand-in dongles started
	/// in this process; disposing unplugs them and removes the folder.
	/// </summary>
	public sealed class DongleFolder : IDisposable
	{
		private readonly string m_folder;
		private readonly List<Dongle> m_dongles = new List<Dongle>();

		public DongleFolder()
		{
			m_folder = Path.Combine(Path.GetTempPath(), "jalviren-usb-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_folder);
			Environment.SetEnvironmentVariable("JALVIREN_USB_DIR", m_folder);
		}

		/// <summary>
		/// Plugs in a dongle with ID 1000 and nodes 12 and 13 that report every periodMs.
		/// </summary>
		public Dongle Plug(DongleKind kind, string serial, uint periodMs)
		{
			Dongle dongle = new Dongle(kind, serial, 1000, new uint[] { 12, 13 }, periodMs);
			dongle.Start(0);
			m_dongles.Add(dongle);
			return dongle;
		}

		public void Dispose()
		{
			foreach (Dongle dongle in m_dongles)
			{
				dongle.Stop();
			}
			Environment.SetEnvironmentVariable("JALVIREN_USB_DIR", null);
			Directory.Delete(m_folder, true);
		}
	}
}
