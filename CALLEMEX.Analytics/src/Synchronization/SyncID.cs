namespace CALLEMEX.Analytics.Synchronization
{
    /// <summary>
    /// Which numbering a SyncID uses: the server's (global) IDs or the gateway's own (local) IDs.
    /// </summary>
    public enum SyncIDType
    {
        Global,
        Local
    }

    /// <summary>
    /// A reference to a record that may not have a global ID yet, such as a sensor's temperature
    /// sensor. Two SyncIDs are equal when both type and ID are equal.
    /// </summary>
    public class SyncID
    {
        private SyncIDType type;
        private int id;

        public SyncID(SyncIDType type, int id)
        {
            this.type = type;
            this.id = id;
        }

        /// <summary>
        /// Whether ID is a global or a local ID.
        /// </summary>
        public SyncIDType Type { get { return type; } }

        /// <summary>
        /// The referenced record's ID in the numbering that Type names.
        /// </summary>
        public int ID { get { return id; } }

        public override bool Equals(object obj)
        {
            SyncID other = obj as SyncID;
            return other != null && other.type == this.type && other.id == this.id;
        }

        public override int GetHashCode()
        {
            return this.id ^ (int)this.type;
        }
    }
}
