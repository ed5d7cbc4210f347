/*
 * Holds where the analytics server lives and builds the API base address: http, or https by
 * default, then the host URL, then AnalyticsClient's '/api' sub-path.
 */
namespace CALLEMEX.Analytics
{
    public class APIClientInfo
    {
        public APIClientInfo()
        {
            // Use https by default
            HTTPS = true;
        }

        public string Name { get; set; }
        public string URL { get; set; }
        public bool HTTPS { get; set; }
        public string BASE_URL()
        {
            return string.Format("http{0}://{1}{2}",
                HTTPS ? "s" : "",
                URL,
                AnalyticsClient.API_SUB_PATH);
        }
    }
}
