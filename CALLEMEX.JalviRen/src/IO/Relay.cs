/*
 * Talks to four-output serial relay boards over fixed 9600-8-N-1 settings. GetPortNames and
 * Initialize find boards by sending a probe character and expecting 'R' back. Set opens the port
 * for each call, writes a single command character for the output and position, and closes the
 * port again. A static array keeps the last position written to each output number, which lets
 * Toggle and Input.Toggle pick the opposite position; that array is indexed only by output number,
 * so every port shares the same four entries.
 */
using System;
using System.Linq;
using System.IO.Ports;

namespace CALLEMEX.JalviRen.IO
{
    public static class Relay
    {
        private const int BAUD_RATE = 9600;
        private static readonly Parity PARITY = System.IO.Ports.Parity.None;
        private static readonly StopBits STOP_BITS = StopBits.One;
        private const int DATA_BITS = 8;

        /// <summary>
        /// A and B are the two relay positions. Toggle and NoChange are requests that Set resolves
        /// or skips, so they are never stored.
        /// </summary>
        public enum Input : byte { A, B, Toggle, NoChange }

        // start by assuming all relays are outputting position A (default value)
        static Input[] state = new Input[4];

        public static string[] GetPortNames() {
            // Each listed serial port is opened and probed in turn by IsRelay, so this call takes
            // up to the 50 ms read timeout for every port that does not answer.
            return (from portName in SerialPort.GetPortNames() where IsRelay(portName) select portName).ToArray();
        }

        internal static SerialPort GenerateSerialPort(string portName) {
            SerialPort port = new SerialPort(portName, BAUD_RATE, PARITY, DATA_BITS, STOP_BITS);
            port.RtsEnable = false;
            return port;
        }

        /// <summary>
        /// Returns false on any exception, including a port that cannot be opened or no reply
        /// within 50 ms. The port is always closed and disposed afterwards.
        /// </summary>
        static bool IsRelay(string portName) {
            bool isRelay = false;
            SerialPort port = null;

            try {
                port = GenerateSerialPort(portName);
                port.ReadTimeout = 50;
                port.Open();
                port.Write("'");
                isRelay = (port.ReadChar() == 'R');
            }
            catch (Exception) {
                // ignore errors
            }
            finally {
                if (port != null) {
                    if (port.IsOpen)
                        port.Close();

                    port.Dispose();
                }
            }

            return isRelay;
        }

        /// <summary>
        /// Output is 1-based and must be 1 to 4. For example, output 1 sends '1' for A and 'Q' for
        /// B, and output 4 sends '4' or 'R'. The state entry changes only after the write succeeds,
        /// so a failed open or write leaves it as it was.
        /// </summary>
        public static void Set(string portName, int output, Input input) {
            if (output < 1 || output > 4)
                throw new ArgumentOutOfRangeException("Output must be between 1 and 4");

            if (input == Input.NoChange)
                return;

            SerialPort port = null;

            try {
                port = GenerateSerialPort(portName);
                port.Open();
                char data = '\0';

                // The stored state is used here, so toggling a never-set output sends B, because
                // the array starts at A.
                if (input == Input.Toggle)
                    input = state[output - 1] == Input.A ? Input.B : Input.A;

                switch (output)
                {
                    case 1: 
                        data = input == Input.A ? '1' : 'Q';
                        break;
                    case 2:
                        data = input == Input.A ? '2' : 'W';
                        break;
                    case 3:
                        data = input == Input.A ? '3' : 'E';
                        break;
                    case 4:
                        data = input == Input.A ? '4' : 'R';
                        break;
                }

                port.Write(data.ToString());
                state[output - 1] = input;
            }
            finally {
                if (port != null) {
                    if (port.IsOpen)
                        port.Close();

                    port.Dispose();
                }
            }
        }

        public static void Toggle(string portName, int output) {
            if (output < 1 || output > 4)
                throw new ArgumentOutOfRangeException("Output must be between 1 and 4");

            // This resolves the toggle itself and passes a concrete A or B, so Set never sees
            // Input.Toggle from here.
            Set(portName, output, state[output - 1] == Input.A ? Input.B : Input.A);
        }

        /// <summary>
        /// Each output of every relay listed in the database is set to its stored initial position.
        /// A board that fails the probe is skipped, and exceptions are reported per relay so the
        /// remaining relays are still handled.
        /// </summary>
        public static void Initialize() {
            using (var db = Data.Database.CreateDataContext()) {
                var relays = db.Relay;

                foreach (var relay in relays) {
                    try {
                        if (IsRelay(relay.PortName)) {
                            foreach (var output in relay.RelayOutput)
                                Set(relay.PortName, output.OutputNumber, (Input)output.InitialInput);
                        }
                    }
                    catch (Exception ex) {
                        ErrorHandler.Handle(ex, false);
                    }
                }
            }
        }
    }
}
