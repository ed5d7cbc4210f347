using System.Linq;

namespace CALLEMEX.Analytics
{
    /// <summary>
    /// Describes all data about a gateway.  Gateway objects uniquely identify a physical gateway and are static;
    /// they cannot be updated to change the reality of the instrumented world.
    /// </summary>
    public class Gateway
    {
        private int id;
        private string name;
        /// <summary>
        /// Reflects the server's serialized flag at listing time; it is not refreshed after later
        /// Serialize or Unserialize calls.
        /// </summary>
        private bool serialized;
        private int projectID;

        /// <summary>
        /// Internal so that gateways are only created from server listings, which fill in the
        /// project they were listed under.
        /// </summary>
        internal Gateway(int id, string name, bool serialized, int projectID)
        {
            this.id = id;
            this.name = name;
            this.serialized = serialized;
            this.projectID = projectID;
        }

        /// <summary>
        /// The gateway's unique identifier in the analytics database
        /// </summary>
        public int ID
        {
            get
            {
                return this.id;
            }
        }


        /// <summary>
        /// The user-defined name of this gateway.  Need not be unique
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }


        /// <summary>
        /// If this value is true, then the gateway has been serialized.
        /// </summary>
        public bool Serialized
        {
            get
            {
                return this.serialized;
            }
        }

        /// <summary>
        /// Reference to project which the gateway is a part of.  Matches the id of an existing database entry as read from
        /// Project.ProjectID
        /// </summary>
        public int ProjectID
        {
            get
            {
                return this.projectID;
            }
        }


        public override string ToString()
        {
            // For example gateway 12 named "North" gives "[12] North".
            return string.Format("[{0}] {1}", ID, Name);
        }
    }
}
