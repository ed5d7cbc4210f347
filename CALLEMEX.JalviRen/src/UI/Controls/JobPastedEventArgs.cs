using System;

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// Carries the job that a configuration was pasted into, for <see cref="JobControl.JobPasted"/>.
    /// </summary>
    public class JobPastedEventArgs : EventArgs
    {
        private int jobID;

        public JobPastedEventArgs(int jobID)
        {
            this.jobID = jobID;
        }

        /// <summary>
        /// Gets the ID of the job that received the paste.
        /// </summary>
        public int JobID
        {
            get { return jobID; }
        }
    }
}
