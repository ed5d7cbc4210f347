using System;

using CALLEMEX.JalviRen.IO;

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// Tells which relay output was clicked and which input it should switch to. Output 1 to 4 is
    /// one output; output 5 stands for all four.
    /// </summary>
    public class RelayInputClickedArgs : EventArgs
    {
        private int output;
        private Relay.Input input;

        public RelayInputClickedArgs(int output, Relay.Input input)
        {
            this.output = output;
            this.input = input;
        }

        /// <summary>
        /// Gets the output number: 1 to 4, or 5 for all outputs.
        /// </summary>
        public int Output
        {
            get { return output; }
        }

        /// <summary>
        /// Gets the input the output should be switched to.
        /// </summary>
        public Relay.Input Input
        {
            get { return input; }
        }
    }
}
