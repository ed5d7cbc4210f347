using System;

namespace CALLEMEX.JalviRen.Monitors
{
    /// <summary>
    /// Container for readings collected by JalviRen.
    /// </summary>
    public class Reading
    {
        /// <summary>
        /// Fields are written only in the constructor and exposed through getters alone, so a
        /// Reading stays unchanged once built and can be handed to several monitors in turn.
        /// </summary>
        private string m_nodeName;
        private uint m_nodeID;
        private string m_inputName;
        private byte m_input;
        private DateTime m_date;
        private uint m_raw;
        private double m_converted;
        /// <summary>
        /// Stored exactly as passed, with no masking, so any bits above 13 reach monitors
        /// unchanged.
        /// </summary>
        private uint m_alarmStatusBN;

        /// <summary>
        /// Name of node from which reading came
        /// </summary>
        public string NodeName { get { return m_nodeName; } }

        /// <summary>
        /// ID of node from which reading came
        /// </summary>
        public uint NodeID { get { return m_nodeID; } }

        /// <summary>
        /// Name of input from which reading came
        /// </summary>
        public string InputName { get { return m_inputName; } }

        /// <summary>
        /// Input from which reading came on given node
        /// </summary>
        public byte Input { get { return m_input; } } 

        /// <summary>
        /// Date of reading
        /// </summary>
        public DateTime Date { get { return m_date; } } 

        /// <summary>
        /// Raw reading value
        /// </summary>
        public uint Raw { get { return m_raw; } }

        /// <summary>
        /// Converted reading value
        /// </summary>
        public double Converted { get { return m_converted; } }
        
        /// <summary>
        /// Bit state 13-0 match BN values (alarm bit, changed since last reporting?,
        /// noise?, dropped?, invalid?, tamper?, low battery?, supervision?)        
        /// </summary>
        public uint AlarmStatusBN { get { return m_alarmStatusBN; } }

        /// <summary>
        /// Initialize JalviRen reading
        /// </summary>
        /// <param name="nodeName">Name of node from which reading came</param>
        /// <param name="nodeID">ID of node from which reading came</param>
        /// <param name="inputName">Name of input from which reading came</param>
        /// <param name="input">Input from which reading came for the specified node</param>
        /// <param name="date">Date of reading</param>
        /// <param name="raw">Raw measurement value</param>
        /// <param name="converted">Converted value</param>
        /// <param name="alarmStatusBN">
        /// Bit state 13-0 match BN values (alarm bit, changed since last reporting?,
        /// noise?, dropped?, invalid?, tamper?, low battery?, supervision?)
        /// </param>
        public Reading(string nodeName, uint nodeID, string inputName, byte input, DateTime date, uint raw, double converted, uint alarmStatusBN)
        {
            // Initialize reading values
            m_nodeName = nodeName;
            // No argument is checked, so null names and a zero node ID are stored as given;
            // monitors must handle them.
            m_nodeID = nodeID;
            m_inputName = inputName;
            // A byte holds at most 256 inputs per node, numbered 0 to 255.
            m_input = input;
            // The date is kept as passed, with its DateTimeKind left as is, so callers decide
            // between local and UTC time.
            m_date = date;
            m_raw = raw;
            // The converted value is held apart from the raw count, so monitors can use either one
            // without converting again.
            m_converted = converted;
            m_alarmStatusBN = alarmStatusBN;
        }
    }
}
