using System;
using System.Collections.Generic;

namespace CALLEMEX.IO.CAN
{
    /// <summary>
    /// CAN form of the per-node identify request: the request carries no payload and no reply
    /// fields are decoded.
    /// </summary>
    public class CanIdentifyMsg : IdentifyMsg
    {
        public CanIdentifyMsg(uint nodeID)
            : base(nodeID)
        {

        }

        public override unsafe uint Write(byte* pData)
        {

            // Zero bytes written, so the frame carries only the command and addressing.
            return 0;
        }

        public override unsafe void Read(byte* pData)
        {
        }
    }

    /// <summary>
    /// Handles the Identify Node request
    /// </summary>
    public class CanIdentifyBroadcastMsg : CanBroadcastMsg, IIdentifyBroadcastMsg
    {
        /// <summary>
        /// Initialize the object for an Identify node request.
        /// </summary>
        public CanIdentifyBroadcastMsg()
            : base()
        {
            // How long to wait for replies
            TimeoutPeriod = TimeSpan.FromSeconds(10);

            // Create a list to store any of the responses
            Results = new List<uint>();
        }

        /// <summary>
        /// The broadcast identify request has an empty payload; returning 0 tells the caller
        /// nothing was written.
        /// </summary>
        public override unsafe uint Write(byte* pData)
        {
            return 0;
        }

        /*
         * Overriden to add item to the result list
         */
        public override unsafe void Read(uint node, byte* pData)
        {
            Results.Add(node);
        }


        public override CommandType GetCommandCode()
        {
            return CommandType.IdentifyNode;
        }


		#region IIdentifyBroadcastMsg Members

		/// <summary>
		/// Stores the resulting node ids returned
		/// </summary>
		public virtual IList<uint> Results
		{
			get { return results; }
			set { results = value; }
		}
        IList<uint> results;
		#endregion
	}

}
