/*
 * Holds one node record read-only: the internal constructor stores all five values once, and the
 * properties only return them.
 */
using System;

namespace CALLEMEX.Analytics
{
    public class Node
    {
        private int nodeID;
        private uint phyID;
        private string name;
        private DateTime created;
        private DateTime modified;

        internal Node(int nodeID, uint phyID, string name, DateTime created, DateTime modified)
        {
            this.nodeID = nodeID;
            this.phyID = phyID;
            this.name = name;
            this.created = created;
            this.modified = modified;
        }

        public int NodeID { get { return nodeID; } }

        public uint PhyID { get { return phyID; } }

        public string Name { get { return name; } }

        public DateTime Created { get { return created; } }

        public DateTime Modified { get { return modified; } }

        public override string ToString()
        {
            // For node 5 with PhyID 42 and name "North" this gives "[5, 42] North"; a null name
            // leaves the text after the brackets empty.
            return string.Format("[{0}, {1}] {2}", this.NodeID, this.PhyID, this.Name);
        }
    }
}
