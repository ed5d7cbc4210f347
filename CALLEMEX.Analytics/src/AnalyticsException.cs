/*
 * Base exception for errors reported by the analytics server, with a subclass that
 * ExceptionFactory chooses for the authorization error code.
 */
using System;

namespace CALLEMEX.Analytics
{
    public class AnalyticsException : Exception
    {
        public AnalyticsException()
            : base()
        {
        }

        public AnalyticsException(string msg)
            : base(msg)
        {
        }
    }

    public class AnalyticsAuthorizationException : AnalyticsException
    {
        public AnalyticsAuthorizationException(string message) : base(message)
        {
        }
    }
}
