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
            /// The node's configuration memory, which holds its input selection beside the flags
            /// and radio settings (NodeMemory), so that a full memory read can be written back as
            /// a configuration file.
            /// </summary>
            public const CALLEMEX.IO.MemoryType XRAM = CALLEMEX.IO.MemoryType.NodeMemory;
        }
    }
}
