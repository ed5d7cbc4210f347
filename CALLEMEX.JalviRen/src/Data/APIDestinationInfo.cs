/*
 * Reads the "APIDestinationInfo" configuration section into a list of named API destinations, each
 * with a URL and an optional HTTPS flag. Callers get the whole list or one entry by name. The
 * configuration system calls Create with the section's XML when GetConfig reads that section, and
 * GetAPIDestinations casts the returned object back to the list.
 */
using CALLEMEX.Analytics;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml;

namespace CALLEMEX.JalviRen.Data
{
    public class APIDestinationInfo : APIClientInfo
    {
        /// <summary>
        /// Display form of a destination: name "A" with URL "b" gives "A - b". ToString returns the
        /// same text, so list controls show it.
        /// </summary>
        public string Text { get { return String.Format("{0} - {1}", Name, URL); } }
        public string Value { get { return Name; } }
        public override string ToString()
        {
            return Text;
        }
    }

    public class APIDestinationConfigurationHandler : IConfigurationSectionHandler
    {
        public static List<APIDestinationInfo> GetAPIDestinations
        {
            get { return (List<APIDestinationInfo>)ConfigurationSettings.GetConfig("APIDestinationInfo"); }
        }

        public static APIDestinationInfo GetAPIDestinaton(string DestinationName)
        {
            // Names match exactly and case-sensitively. This returns null when no destination has
            // the name, and the first one when names repeat.
            return GetAPIDestinations.FirstOrDefault(x => x.Name == DestinationName);
        }

        public object Create(object parent, object configContext, XmlNode section)
        {
            List<APIDestinationInfo> ret = new List<APIDestinationInfo>();

            foreach (XmlNode node in section.SelectNodes("Destination"))
            {
                // A Destination element that lacks either the name or the url attribute is skipped
                // without any error.
                if (node.Attributes["name"] != null && node.Attributes["url"] != null)
                {
                    APIDestinationInfo info = new APIDestinationInfo();
                    info.Name = node.Attributes["name"].InnerText;
                    info.URL = node.Attributes["url"].InnerText;

                    if (node.Attributes["https"] != null)
                    {
                        string httpsval = node.Attributes["https"].InnerText;
                        bool https;

                        // "true" or "false" in any letter case is parsed first. Otherwise "yes" is
                        // checked before "no", so "Yes, not no" gives true and "none" gives false.
                        // Any other value leaves HTTPS at its default.
                        if (bool.TryParse(httpsval, out https))
                        {
                            info.HTTPS = https;
                        }
                        else if (httpsval.ToLowerInvariant().Contains("yes"))
                        {
                            info.HTTPS = true;
                        }
                        else if (httpsval.ToLowerInvariant().Contains("no"))
                        {
                            info.HTTPS = false;
                        }
                    }

                    ret.Add(info);
                }
            }

            return ret;
        }
    }
}
