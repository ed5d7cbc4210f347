// Stand-in for a WiKey or BiN USB dongle with its wireless nodes, started as a program:
//   mono UsbDongle.exe [--kind wikey|bin] [--serial 1] [--id 1000] [--nodes 12,13] [--period 10000] [--port 0]
// It stays up until Enter or Ctrl+C is pressed or its input ends ("sleep infinity | mono ..."
// keeps it up from a script), announcing itself in the folder that JALVIREN_USB_DIR names.
using System;
using System.Collections.Generic;

namespace UsbDongle
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Dictionary<string, string> options = new Dictionary<string, string>();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				options[args[i].TrimStart('-')] = args[i + 1];
			}
			string kind = Option(options, "kind", "wikey");
			List<uint> nodes = new List<uint>();
			foreach (string id in Option(options, "nodes", "12,13").Split(','))
			{
				nodes.Add(uint.Parse(id));
			}
			Dongle dongle = new Dongle(kind == "bin" ? DongleKind.BiN : DongleKind.WiKey, Option(options, "serial", "1"), uint.Parse(Option(options, "id", "1000")), nodes, uint.Parse(Option(options, "period", "10000")));
			dongle.Start(int.Parse(Option(options, "port", "0")));
			Console.CancelKeyPress += delegate { dongle.Stop(); };
			Console.WriteLine("{0} dongle {1} (ID {2}, nodes {3}) on 127.0.0.1:{4}; Enter stops it", kind, dongle.Serial, dongle.ID, string.Join(",", nodes), dongle.Port);
			Console.ReadLine();
			dongle.Stop();
			return 0;
		}

		private static string Option(Dictionary<string, string> options, string name, string value)
		{
			return options.ContainsKey(name) ? options[name] : value;
		}
	}
}
