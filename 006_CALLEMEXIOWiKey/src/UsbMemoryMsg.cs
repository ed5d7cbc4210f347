namespace CALLEMEX.IO.WiKey
{
    /// <summary>
    /// Names of node memories for the memory messages (UsbReadMemoryMsg, UsbWriteMemoryMsg).
    /// </summary>
    public static class UsbMemoryMsg
    {
        public static class MemoryType
        {
            /// <summary>
            /// The node's external data RAM, which holds its input selection.
            /// </summary>
            public const CALLEMEX.IO.MemoryType XRAM = CALLEMEX.IO.MemoryType.ExternalRAM;
        }
    }
}
