namespace CALLEMEX.JalviRen.DB
{
    /// <summary>
    /// InitialState as the relay board's input position.
    /// </summary>
    public partial class RelayOutput
    {
        /// <summary>
        /// Casts between the stored byte and the Input enum without a range check. A stored byte
        /// that matches no named member still comes back as an enum value.
        /// </summary>
        public CALLEMEX.JalviRen.IO.Relay.Input InitialInput
        {
            get
            {
                return (CALLEMEX.JalviRen.IO.Relay.Input)InitialState;
            }
            set
            {
                InitialState = (byte)value;
            }
        }
    }
}
