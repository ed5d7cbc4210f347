/*
 * An IOException subtype that callers can catch separately; both constructors pass their arguments
 * to the base.
 */
using System;

namespace CALLEMEX.JalviRen.Engine
{
    class DialupException : System.IO.IOException
    {
        public DialupException(string message) : base(message) { }
        public DialupException(string message, Exception innerException) : base(message, innerException) { }
    }

}
