/*
 * Turns a server error code and message into the matching exception: three codes get dedicated
 * types, and every other code gets the base AnalyticsException.
 */
using System;
using System.Linq;

namespace CALLEMEX.Analytics
{
    // Makes it easier to build exceptions from server-defined error codes.
    internal static class ExceptionFactory
    {
        internal static AnalyticsException BuildException(ErrorCodes code, string message)
        {
            AnalyticsException ex = null;
            // A null or empty message yields null, which callers of GetError treat as no error
            // even when a code was given.
            if (!String.IsNullOrEmpty(message))
            {
                switch (code)
                {
                    case ErrorCodes.AuthorizationError: ex = new AnalyticsAuthorizationException(message); break;
                    case ErrorCodes.GatewayDecommissioned: ex = new GatewayDecommissionedException(message); break;
                    case ErrorCodes.GatewayCommissioned: ex = new GatewayCommissionedException(message); break;
                    default: ex = new AnalyticsException(message); break;
                }
            }

            return ex;
        }

    }
}
