using System;

namespace CALLEMEX.JalviRen.Actions
{
    /// <summary>
    /// Reports that an action failed while handling an event; the action's own exception is the
    /// inner exception.
    /// </summary>
    public class ActionException : Exception
    {
        public ActionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
