/*
 * Reads logged sensor readings from a CSV or XML file and exposes them both as an enumerable and
 * through the ICallemexIOStream message interface. The constructor picks the format from the file
 * extension and opens the file. Connect creates a ReadingEnumerator over that stream. The first
 * Receive then drains it into a list sorted by Received time, and each later Receive hands out the
 * next reading. The nested enumerator either parses CSV line by line or walks the XML job, node,
 * sensor and reading levels with a small state machine, applying the optional DataFilter to every
 * parsed reading.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Globalization;
using CALLEMEX.IO;
using System.Xml;

namespace CALLEMEX.JalviRen.Data {
    /// <summary>
    /// Provides a read-only stream interface to reading a MotionLogger data file
    /// </summary>
    class DataImportFile : ICallemexIOStream, IEnumerable<LogReading> {
        #region Constructors
        /// <summary>Initializes a new instance of <see cref="DataImportFile"/> with the specified csv file</summary>
        /// <param name="filename">The file from which to read log readings</param>
        public DataImportFile(string filename)
            : this(filename, null) { }

        /// <summary>
        /// The format is resolved from the extension before the file is opened, so an unsupported
        /// or missing extension throws ArgumentException without opening a file handle. A null
        /// filter lets every parsed reading through.
        /// </summary>
        public DataImportFile(string filename, DataFilter filter) {
            this.filter = filter;
            ReadingEnumerator.ImportFormat format;
            if (Path.HasExtension(filename))
                format = FormatFromExtension(Path.GetExtension(filename));
            else throw new ArgumentException("Could not detect the file format");

            source = File.OpenRead(filename);
            this.format = format;
           
        }



        /// <summary>
        /// The comparison ignores case, so ".CSV" and ".Xml" are both accepted. The extension must
        /// include the leading dot, as Path.GetExtension returns it. Any other extension throws.
        /// </summary>
        private static ReadingEnumerator.ImportFormat FormatFromExtension(string extension) {
            ReadingEnumerator.ImportFormat format;
            if (extension.Equals(".csv", StringComparison.OrdinalIgnoreCase))
                format = ReadingEnumerator.ImportFormat.CSV;
            else if (extension.Equals(".xml", StringComparison.OrdinalIgnoreCase))
                format = ReadingEnumerator.ImportFormat.XML;
            else throw new ArgumentException(string.Format("Unknown file extension {0}", extension));
            return format;

        }
        #endregion

        #region Members
        /// <summary>
        /// The one open file stream. Every enumerator built by GetEnumerator reads from it, and
        /// Dispose closes it.
        /// </summary>
        private Stream source;
        private ReadingEnumerator.ImportFormat format;
        private bool connected;
        /// <summary>
        /// The enumerator created by Connect. Its presence is what Connected reports, and Receive
        /// reads from it.
        /// </summary>
        private ReadingEnumerator en;
        /// <summary>
        /// Readings buffered and ordered by Received on the first Receive call. It stays null until
        /// then.
        /// </summary>
        private List<LogReading> sorted;
        private DataFilter filter;
        /// <summary>
        /// Index into sorted of the next reading that Receive returns.
        /// </summary>
        private int cur;
        #endregion

        #region IEnumerator Members
        /// <summary>
        /// Each call builds a new enumerator that starts wherever the shared stream currently is
        /// and is given the active job ID from application settings. The enumerator's Dispose
        /// closes the shared stream, so a completed foreach leaves the stream closed for any later
        /// enumeration or Connect.
        /// </summary>
        public IEnumerator<LogReading> GetEnumerator() {
            return new ReadingEnumerator(source, format, AppSettings.ActiveJobID, filter);
        }


        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return new ReadingEnumerator(source, format, AppSettings.ActiveJobID, filter);
        }


        /// <summary>
        /// Disposes the Connect enumerator if there is one, then closes the file stream. Any
        /// exception from Close is swallowed so that disposal goes on, and the second catch covers
        /// a stream that is already disposed. Clearing the buffered list releases the readings held
        /// in it.
        /// </summary>
        public void Dispose() {
            if (en != null)
                en.Dispose();

            try {
                source.Close();
            }
            catch (Exception) {
            }
            try {
                source.Dispose();
            }
            catch (ObjectDisposedException) {
            }

            if (sorted != null)
                sorted.Clear();
        }
        #endregion

        #region ICallemexIOStream Members

        public void Broadcast(CALLEMEX.IO.CALLEMEXBroadcastMsg msg) {

        }

        /// <summary>
        /// Returns 1 when this call creates the enumerator and 0 when one already exists. Repeated
        /// calls therefore keep the first enumerator and its read position.
        /// </summary>
        public int Connect() {
            int changed = Connected ? 0 : 1;
            if (!Connected)
                en = (ReadingEnumerator)GetEnumerator();
            return changed;
        }

        public bool Connected {
            get { return en != null; }
        }

        public System.Windows.Forms.Control CreateDiagnosticsControl(bool superUser) {
            return null;
        }

        public bool DeviceRemoved(string devicePath) {
            return false;
        }

        /// <summary>
        /// Returns 1 when an enumerator exists and is disposed, otherwise 0. Disposing the
        /// enumerator also closes the shared file stream.
        /// </summary>
        public int Disconnect() {
            int changed = Connected ? 1 : 0;
            if (Connected)
                en.Dispose();
            return changed;
        }

        public void Initialize(ISettingsManager settingsManager) {}

        public string Name {
            get { return null; }
        }

        /// <summary>
        /// Connect must have run first, because the enumerator is used directly. The first call
        /// reads the whole file through the filter and sorts the results by Received, so later
        /// calls are plain list lookups. Once every reading has been handed out, the method returns
        /// null. For example, readings stamped 10:02, 10:00 and 10:01 come back as 10:00, 10:01,
        /// 10:02 and then null. List.Sort is unstable, so readings with equal times may come back
        /// in any order.
        /// </summary>
        public CALLEMEXMsg Receive() {
            CALLEMEXMsg msg = null;

            if (sorted == null) {
                sorted = new List<LogReading>();
                while (en.MoveNext())
                    sorted.Add(en.Current);
                sorted.Sort((lr1, lr2) => { return lr1.Received.CompareTo(lr2.Received); });
            }
            
            if (cur < sorted.Count)
                msg = sorted[cur++];
            return msg;
        }

        public CALLEMEXMsg Receive(TimeSpan timeout) {
            throw new NotImplementedException("Not implemented for data importer");
        }

        public void Send(CALLEMEXUnicastMsg msg) {

        }

        public void SendBlocking(CALLEMEXUnicastMsg msg) {

        }
        #endregion

        #region ReadingEnumerator Class
        /// <summary>
        /// A forward-only parser over the shared stream. It holds one current reading and, for XML,
        /// keeps the node ID and input from the enclosing elements across MoveNext calls.
        /// </summary>
        private class ReadingEnumerator : IEnumerator<LogReading> {
            public enum ImportFormat {
                XML,
                CSV
            }

            /// <summary>
            /// Wraps the stream in the reader that matches the chosen format. Setting XmlResolver
            /// to null stops the XML reader from resolving external resources referenced by the
            /// document.
            /// </summary>
            public ReadingEnumerator(Stream stream, ImportFormat format, int jobID, DataFilter filter) {
                this.stream = stream;
                this.format = format;
                this.filter = filter;
                switch (format) {
                    case ImportFormat.XML:
                        xReader = new XmlTextReader(stream);
                        xReader.XmlResolver = null;
                        break;
                    case ImportFormat.CSV:
                        sReader = new StreamReader(stream);
                        csvHeader = false;
                        break;
                }
            }

            #region IEnumerator<LogReading> Members

            public LogReading Current {
                get { return reading; }
            }

            /// <summary>
            /// Closes whichever reader the format created, then the underlying stream, which is the
            /// same stream DataImportFile holds.
            /// </summary>
            public void Dispose() {
                if (xReader != null)
                    xReader.Close();
                if (sReader != null)
                    sReader.Close();
                stream.Close();
            }

            #endregion

            #region IEnumerator Members

            object System.Collections.IEnumerator.Current {
                get { return reading; }
            }

            /// <summary>
            /// Keeps parsing until a reading passes the filter or the input runs out, so a rejected
            /// reading is skipped rather than ending the enumeration. pass starts as true, so with
            /// no filter the first valid reading is returned.
            /// </summary>
            public bool MoveNext() {
                bool valid = false;
                bool pass = true;
                do {
                    switch (format) {
                        case ImportFormat.XML:
                            valid = MoveNextXML();
                            break;
                        case ImportFormat.CSV:
                            valid = MoveNextCSV();
                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    if (valid && filter != null)
                        pass = filter.Filter(Current);
                    
                } while (valid && !pass);

                return valid && pass;
            }

            /// <summary>
            /// The first call discards one line as the header. Blank lines, lines with fewer than
            /// five comma-separated fields and lines whose fields fail to parse are all skipped.
            /// The field at index 3 is never read. The method returns false only when the stream
            /// ends before a usable line is found.
            /// </summary>
            private bool MoveNextCSV() {
                if (!csvHeader) {
                    sReader.ReadLine(); // skip headers
                    csvHeader = true;
                }


                reading = null;
                while (reading == null && !sReader.EndOfStream) {
                    string s = sReader.ReadLine();
                    if (!string.IsNullOrEmpty(s)) {
                        string[] entries = s.Split(',');
                        if (entries.Length >= 5) {
                            bool valid = true;

                            int phyID = 0;
                            valid = valid && int.TryParse(entries[0], out phyID);

                            int input = 0;
                            valid = valid && int.TryParse(entries[1], out input);

                            // The timestamp must match the pattern exactly. The FFF part allows up
                            // to three fractional-second digits or none at all, so seconds written
                            // as 05 or 05.25 both parse.
                            DateTime rec = new DateTime();
                            valid = valid && DateTime.TryParseExact(entries[2],
                                "yyyy-MM-dd HH:mm:ss.FFF", CultureInfo.CurrentCulture,
                                DateTimeStyles.AssumeUniversal, out rec);

                            long val = 0;
                            valid = valid && long.TryParse(entries[4], out val);
                            // With AssumeUniversal alone, the parsed time comes back as local
                            // time. Converting it back to UTC gives a value equal to the time
                            // written in the file.
                            rec = rec.ToUniversalTime();

                            if (valid) {
                                // Inputs are one-based in the file and are stored zero-based, so
                                // input 1 becomes 0 and input 4 becomes 3.
                                byte realInput = (byte)(input - 1);
                                reading = new LogReading((uint)phyID);
                                reading.Received = rec;
                                reading.Input = realInput;
                                reading.Value = (uint)val;
                            }
                        }
                    }
                }

                return reading != null;
            }

            /// <summary>
            /// Descends job → node → sensor → reading. xState, xPhyID and xInput persist between
            /// calls, so the next call resumes inside the same sensor. The outer loop runs until a
            /// reading with both a UTC time and a raw value is built (valid), or until the reader
            /// runs out or the job ends (exit). Each state's inner loop breaks as soon as the state
            /// changes, so the outer switch can handle the new level.
            /// </summary>
            private bool MoveNextXML() {
                bool valid = false; bool exit = false;
                while (!valid && !exit) {
                    switch (xState) {
                        case XMLState.Root:
                            // Moves to the first job element. A missing or empty job ends parsing,
                            // and Read steps past the job start tag into its content.
                            if (xReader.ReadToDescendant("job") &&
                                xReader.NodeType == XmlNodeType.Element &&
                                !xReader.IsEmptyElement) {
                                xState = XMLState.Job;
                                exit = !xReader.Read();
                            }
                            else {
                                exit = true;
                            }
                            break;
                        case XMLState.Job:
                            while (true) {
                                if (xReader.NodeType == XmlNodeType.Element &&
                                    !xReader.IsEmptyElement) {
                                    // A node element whose id attribute is missing or is not an
                                    // unsigned integer is skipped together with all its sensors.
                                    // Scanning then stays in the Job state.
                                    if (xReader.LocalName.Equals("node")) {
                                        xState = XMLState.Node;
                                        string possibleID = xReader.GetAttribute("id");
                                        if (!string.IsNullOrEmpty(possibleID) &&
                                            uint.TryParse(possibleID, out xPhyID)) {
                                            xState = XMLState.Node;
                                            exit = !xReader.Read();
                                        }
                                        else {
                                            // skip this node
                                            xReader.Skip();
                                            xState = XMLState.Job;
                                        }
                                    }
                                    else xReader.Skip();
                                }
                                else if (xReader.NodeType == XmlNodeType.EndElement &&
                                    xReader.LocalName.Equals("job")) {
                                    // Reaching the job end tag stops this call without a reading
                                    // and resets the state to Root.
                                    xState = XMLState.Root;
                                    exit = true;
                                }
                                else exit = !xReader.Read();

                                if (exit) break;

                                if (xState != XMLState.Job) break;
                            }
                            break;
                        case XMLState.Node:
                            while (true) {
                                if (xReader.NodeType == XmlNodeType.Element &&
                                    !xReader.IsEmptyElement) {
                                    if (xReader.LocalName.Equals("sensor")) {
                                        string possibleInput = xReader.GetAttribute("input");
                                        int input = 0;
                                        // Only inputs 1 through 256 are accepted, so the
                                        // zero-based value fits in a byte. Input 256 becomes 255,
                                        // while 0 or 257 causes the whole sensor to be skipped.
                                        if (!string.IsNullOrEmpty(possibleInput) &&
                                            int.TryParse(possibleInput, out input) &&
                                            input > 0 && input <= 256) {
                                            xInput = (byte)(input - 1);
                                            xState = XMLState.Sensor;
                                            exit = !xReader.Read();
                                        }
                                        else xReader.Skip();
                                    }
                                    else xReader.Skip();
                                }
                                else if (xReader.NodeType == XmlNodeType.EndElement &&
                                    xReader.LocalName.Equals("node")) {
                                    // The end of a node returns to Job to look for the next node.
                                    // xPhyID keeps the old ID until another node replaces it.
                                    xState = XMLState.Job;
                                }
                                else exit = !xReader.Read();

                                if (exit) break;

                                if (xState != XMLState.Node) break;
                            }
                            break;
                        case XMLState.Sensor:
                            while(true) {
                                if (xReader.NodeType == XmlNodeType.Element &&
                                    !xReader.IsEmptyElement) {
                                    // Each non-empty reading element switches the state to
                                    // Reading. Any other child element is skipped along with its
                                    // content.
                                    if (xReader.LocalName.Equals("reading")) {
                                        xState = XMLState.Reading;
                                        exit = !xReader.Read();
                                    }
                                    else xReader.Skip();
                                }
                                else if (xReader.NodeType == XmlNodeType.EndElement &&
                                    xReader.LocalName.Equals("sensor")) {
                                    xState = XMLState.Node;
                                }
                                else exit = !xReader.Read();

                                if (exit) break;

                                if (xState != XMLState.Sensor) break;
                            }
                            break;
                        case XMLState.Reading:
                            // time and raw start empty for every reading element. A reading that
                            // lacks either value, or whose values fail to parse, is dropped, and
                            // the outer loop goes on in the Sensor state.
                            DateTime? time = null;
                            uint? raw = null;
                            do {
                                if (xReader.IsStartElement()) {
                                    string name = xReader.LocalName;
                                    if (name.Equals("date")) {
                                        exit = !xReader.Read();
                                        // Scans the children of date until its end tag and takes
                                        // only the UTC child. Other children of date are skipped.
                                        while (!exit) {
                                            if (xReader.NodeType == XmlNodeType.EndElement && 
                                                xReader.LocalName.Equals("date"))
                                                break;
                                            if (xReader.NodeType == XmlNodeType.Element &&
                                                !xReader.IsEmptyElement) {
                                                if (xReader.LocalName.Equals("UTC")) {
                                                    // read utc with fractional seconds to reduce reading duplication
                                                    DateTime ts;
                                                    // ReadElementString consumes the whole UTC element
                                                    // and leaves the reader past its end tag, so this
                                                    // branch does not call Read. Fractional seconds are
                                                    // kept, as in the CSV timestamp format.
                                                    if (DateTime.TryParseExact(xReader.ReadElementString(),
                                                        "yyyy-MM-dd HH:mm:ss.FFF", CultureInfo.CurrentCulture,
                                                        DateTimeStyles.AssumeUniversal, out ts))
                                                        time = ts.ToUniversalTime();
                                                }
                                                else xReader.Skip();
                                            }
                                            else exit = !xReader.Read();
                                        }
                                    }
                                    else if (name.Equals("raw")) {
                                        // ReadElementString also moves the reader past the raw end
                                        // tag. A non-numeric value leaves raw unset.
                                        string sval = xReader.ReadElementString();
                                        uint val = 0;
                                        if (uint.TryParse(sval, out val))
                                            raw = val;
                                    }
                                    else xReader.Skip();
                                }
                                else if (xReader.NodeType == XmlNodeType.EndElement &&
                                    xReader.LocalName.Equals("reading")) {
                                    xState = XMLState.Sensor;
                                }
                                else exit = !xReader.Read();
                            } while (!exit && xState == XMLState.Reading);
                            
                            // The reading takes its node ID and input from the enclosing node and
                            // sensor elements remembered in xPhyID and xInput.
                            if (time.HasValue && raw.HasValue) {
                                reading = new LogReading(xPhyID);
                                reading.Input = xInput;
                                reading.Received = time.Value;
                                reading.Value = raw.Value;
                                valid = true;
                            }
                            break;
                    }
                }

                return valid;
            }

            /// <summary>
            /// The stream is only read forward, so a sequence cannot be restarted.
            /// </summary>
            public void Reset() {
                throw new InvalidOperationException(
                    string.Format("{0} does not support the Reset() method",
                    GetType().FullName));
            }

            #endregion

            private Stream stream;
            private LogReading reading;

            private ImportFormat format;

            // for CSV format
            private bool csvHeader;
            private StreamReader sReader;

            // for XML format
            private XmlTextReader xReader;
            /// <summary>
            /// The current level in the job, node, sensor and reading hierarchy. It starts at Root,
            /// which is the default value of the enum.
            /// </summary>
            XMLState xState;

            private uint xPhyID;
            private byte xInput;
            private DataFilter filter;

            enum XMLState {
                Root,
                Job,
                Node,
                Sensor,
                Reading
            }
        }
        #endregion
    }
}
