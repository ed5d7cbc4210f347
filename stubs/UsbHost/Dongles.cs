// Stand-in plumbing for the Windows USB host: the list of plugged-in dongles. A stand-in dongle
// (stubs/UsbDongle) that is up leaves a file "*.dongle" in the folder named by the environment
// variable JALVIREN_USB_DIR (default: jalviren-usb in the temp folder), with the lines vid=, pid=,
// serial= and port=, the loopback TCP port on which it takes the host's connection.
using System;
using System.Collections.Generic;
using System.IO;

namespace UsbHost
{
	/// <summary>
	/// The dongles that are plugged in, read from their files each time they are asked for.
	/// </summary>
	public static class Dongles
	{
		/// <summary>
		/// One plugged-in dongle.
		/// </summary>
		public class Entry
		{
			/// <summary>
			/// The path that CreateFileW opens, e.g. \\?\hid#vid_04d8&amp;pid_fe5a#1#{guid}.
			/// </summary>
			public string InterfacePath;

			/// <summary>
			/// The device instance ID, e.g. HID\VID_04D8&amp;PID_FE5A\1.
			/// </summary>
			public string InstanceId;

			public int Port;
		}

		/// <summary>
		/// The folder in which dongles announce themselves.
		/// </summary>
		public static string Folder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("JALVIREN_USB_DIR");
				return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "jalviren-usb") : folder;
			}
		}

		/// <summary>
		/// The dongles whose files are in Folder now, in file name order.
		/// </summary>
		public static List<Entry> List()
		{
			List<Entry> result = new List<Entry>();
			if (!Directory.Exists(Folder))
			{
				return result;
			}
			string[] files = Directory.GetFiles(Folder, "*.dongle");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				Dictionary<string, string> values = new Dictionary<string, string>();
				try
				{
					foreach (string line in File.ReadAllLines(file))
					{
						int eq = line.IndexOf('=');
						if (eq > 0)
						{
							values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
						}
					}
				}
				catch (IOException)
				{
					// The dongle is just leaving.
					continue;
				}
				int port;
				if (!values.ContainsKey("vid") || !values.ContainsKey("pid") || !values.ContainsKey("serial") || !values.ContainsKey("port") || !int.TryParse(values["port"], out port))
				{
					continue;
				}
				Entry entry = new Entry();
				string device = string.Format("hid#vid_{0}&pid_{1}#{2}", values["vid"], values["pid"], values["serial"]);
				entry.InterfacePath = @"\\?\" + device.ToLowerInvariant() + "#{" + Hid.HidGuid.ToString() + "}";
				entry.InstanceId = device.Replace('#', '\\').ToUpperInvariant();
				entry.Port = port;
				result.Add(entry);
			}
			return result;
		}

		/// <summary>
		/// The dongle that interfacePath names, or null when it is not plugged in.
		/// </summary>
		public static Entry Find(string interfacePath)
		{
			foreach (Entry entry in List())
			{
				if (string.Equals(entry.InterfacePath, interfacePath, StringComparison.OrdinalIgnoreCase))
				{
					return entry;
				}
			}
			return null;
		}
	}
}
