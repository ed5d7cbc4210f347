/*
 * Holds one job record as a read-only snapshot. The internal constructor takes every value once,
 * and each property only returns its stored field, so code outside the assembly can neither create
 * nor change a Job.
 */
using System;

namespace CALLEMEX.Analytics
{
    public class Job
    {
        private int jobID;
        private int gwID;
        private int jalvirenJobID;
        private string name;
        private string address;
        private string contactPerson;
        private string contactPhone;
        private DateTime created;
        private DateTime modified;
        private bool archived;

        /// <summary>
        /// Arguments map to fields in order with no checks, so null strings and any ID values pass
        /// through unchanged and come back from the getters as given.
        /// </summary>
        internal Job(int jobID, int gwID, int jalvirenJobID, string name, string address, string contactPerson,
                   string contactPhone, DateTime created, DateTime modified, bool archived)
        {
            this.jobID = jobID;
            this.gwID = gwID;
            this.jalvirenJobID = jalvirenJobID;
            this.name = name;
            this.address = address;
            this.contactPerson = contactPerson;
            this.contactPhone = contactPhone;
            this.created = created;
            this.modified = modified;
            this.archived = archived;
        }

        public int GatewayID { get { return gwID; } }

        public int JobID { get { return jobID; } }

        /// <summary>
        /// Returns jalvirenJobID, a number separate from JobID; ToString shows this one and the
        /// gateway ID rather than JobID.
        /// </summary>
        public int JalviRenJobID { get { return jalvirenJobID; } }

        public string Name { get { return name; } }

        public string Address { get { return address; } }

        public string ContactPerson { get { return contactPerson; } }

        public string ContactPhone { get { return contactPhone; } }

        public DateTime Created { get { return created; } }

        public DateTime Modified { get { return modified; } }

        /// <summary>
        /// Only reports the flag given at construction; the class offers no way to archive a job or
        /// restore it.
        /// </summary>
        public bool Archived { get { return archived; } }

        /// <summary>
        /// Shows gateway ID and jalviren job ID rather than JobID, e.g. gateway 3, jalviren job 17, name
        /// "Site A" gives "[3, 17] Site A".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0}, {1}] {2}", this.GatewayID, this.JalviRenJobID, Name);
        }
    }
}
