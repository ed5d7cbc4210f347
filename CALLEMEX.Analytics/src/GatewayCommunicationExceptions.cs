/*
 * Two exception types, each built only from a message string that is passed straight to the
 * AnalyticsException base constructor.
 */
using System;

namespace CALLEMEX.Analytics
{
    public class GatewayDecommissionedException : AnalyticsException
    {
        public GatewayDecommissionedException(string message) : base(message){}
    }

    public class GatewayCommissionedException : AnalyticsException
    {
        public GatewayCommissionedException(String message) : base(message){}
    }
}
