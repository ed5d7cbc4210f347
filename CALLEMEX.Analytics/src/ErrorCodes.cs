namespace CALLEMEX.Analytics
{
    /// <summary>
    /// Error codes the server sends in the id attribute of an error element, for example
    /// &lt;result&gt;&lt;error id="1"&gt;Not logged in&lt;/error&gt;&lt;/result&gt;.
    /// </summary>
    public enum ErrorCodes : int
    {
        /// <summary>
        /// No code, or a code without a meaning of its own.
        /// </summary>
        UnknownError = 0,
        /// <summary>
        /// The session is not logged in or may not do this.
        /// </summary>
        AuthorizationError = 1,
        /// <summary>
        /// The gateway is not commissioned to a project.
        /// </summary>
        GatewayDecommissioned = 2,
        /// <summary>
        /// The gateway is already commissioned to a project.
        /// </summary>
        GatewayCommissioned = 3
    }
}
