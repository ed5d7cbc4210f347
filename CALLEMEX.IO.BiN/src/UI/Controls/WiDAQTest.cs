/*
 * Plain record of one test case: type, input, expected value, tolerance, message, name.
 */
using System;
using System.Windows.Forms;

namespace CALLEMEX.IO.BiN.UI.Controls
{
    class WiDAQTest
    {
        public Int32 type;
        public UInt32 input;
        public UInt32 expectedValue;
        public Int32 tolerance;
        public String message;
        public String name;
    }
}
