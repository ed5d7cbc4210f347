using System.Xml;

namespace CALLEMEX.JalviRen.Monitors
{
    /// <summary>
    /// Used to load and save monitor configuration file
    /// </summary>
    public interface ISettingsManager
    {
        /// <summary>
        /// Get or set XmlDocument of monitor configuration file
        /// </summary>
        XmlDocument Settings { get; set; }
    }
}
