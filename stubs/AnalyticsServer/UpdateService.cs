/*
 * Stand-in for the maker's update server (not available): answers the requests that the
 * program's LiveUpdater makes to Autoupdate.xml's UpdateURI, from update files in a folder
 * (--updates DIR), and serves those files.
 *
 * Layout of DIR, one folder per product and below it one per version, named with all four parts
 * Major.Minor.Build.Revision:
 *   DIR/JalviRen/1.3.0.900/JalviRen-1.3.zip     the one file at the top: the update's content
 *   DIR/JalviRen/1.3.0.900/sql/*.sql            SQL scripts, in name order (optional folder)
 *   DIR/JalviRen/1.3.0.900/python/*             Python scripts (optional folder)
 *   DIR/JalviRen/1.3.0.900/dynamic/*            further files (optional folder)
 *
 * - ?Action=ListProducts&Arev=n: <Products> with a <Product><Name> for each product folder.
 * - ?Product=P&Version=Major.Minor&Rev=r&Arev=n: the newest version of P whose Major, Minor and
 *   Revision (the parts the request carries) are above the request's, as Version (Major.Minor.Build),
 *   Revision, UpdateContentURI, UpdateSQLScriptURIs, UpdatePythonScriptURIs and, when the folder
 *   exists, UpdateDynamicURIs, each file by its address under /updates/; an empty <ProductUpdate/>
 *   when there is none. Arev, the updater's revision, does not limit what is offered.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Stubs.AnalyticsServer
{
    /// <summary>
    /// Answers update checks from the update folder.
    /// </summary>
    public class UpdateService
    {
        /// <summary>
        /// The path under which the update files are served.
        /// </summary>
        public const string FILES_PATH = "/updates/";

        private string root;

        /// <param name="root">The update folder</param>
        public UpdateService(string root)
        {
            this.root = Path.GetFullPath(root);
        }

        /// <summary>
        /// Answers one update check.
        /// </summary>
        /// <param name="query">The request's query</param>
        /// <param name="baseURL">The server's address as the request reached it, e.g. http://127.0.0.1:8080</param>
        public XElement Check(NameValueCollection query, string baseURL)
        {
            if (query["Action"] == "ListProducts")
            {
                XElement products = new XElement("Products");
                foreach (string dir in Sorted(Directory.GetDirectories(this.root)))
                    products.Add(new XElement("Product", new XElement("Name", Path.GetFileName(dir))));
                return products;
            }

            XElement none = new XElement("ProductUpdate");
            string productDir = Array.Find(Directory.GetDirectories(this.root), d => Path.GetFileName(d) == query["Product"]);
            if (productDir == null)
                return none;

            // The request carries Major.Minor (or "0" for a product not installed) and the Revision.
            string[] parts = (query["Version"] ?? "0").Split('.');
            int major = ParseInt(parts[0]), minor = parts.Length > 1 ? ParseInt(parts[1]) : 0;
            Version current = new Version(major, minor, 0, ParseInt(query["Rev"]));

            Version best = null;
            string bestDir = null;
            foreach (string dir in Directory.GetDirectories(productDir))
            {
                Version version;
                if (!Version.TryParse(Path.GetFileName(dir), out version) || version.Revision < 0)
                    continue;
                Version key = new Version(version.Major, version.Minor, 0, version.Revision);
                if (key > current && (best == null || key > new Version(best.Major, best.Minor, 0, best.Revision)))
                {
                    best = version;
                    bestDir = dir;
                }
            }
            if (best == null)
                return none;

            List<string> content = Sorted(Directory.GetFiles(bestDir));
            if (content.Count == 0)
                return none;

            string prefix = baseURL + FILES_PATH + Path.GetFileName(productDir) + "/" + Path.GetFileName(bestDir) + "/";
            XElement update = new XElement("ProductUpdate",
                new XElement("Version", string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", best.Major, best.Minor, best.Build)),
                new XElement("Revision", best.Revision),
                new XElement("UpdateContentURI", prefix + Path.GetFileName(content[0])),
                Hrefs("UpdateSQLScriptURIs", bestDir, "sql", prefix),
                Hrefs("UpdatePythonScriptURIs", bestDir, "python", prefix));
            if (Directory.Exists(Path.Combine(bestDir, "dynamic")))
                update.Add(Hrefs("UpdateDynamicURIs", bestDir, "dynamic", prefix));
            return update;
        }

        /// <summary>
        /// The file that a path under FILES_PATH names, or null when it names none inside the folder.
        /// </summary>
        public string FilePath(string relativePath)
        {
            string path = Path.GetFullPath(Path.Combine(this.root, relativePath));
            if (!path.StartsWith(this.root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(path))
                return null;
            return path;
        }

        /// <summary>
        /// An element with an href for each file of a version's sub folder, in name order.
        /// </summary>
        private static XElement Hrefs(string name, string versionDir, string subDir, string prefix)
        {
            XElement element = new XElement(name);
            string dir = Path.Combine(versionDir, subDir);
            if (Directory.Exists(dir))
            {
                foreach (string file in Sorted(Directory.GetFiles(dir)))
                    element.Add(new XElement("href", prefix + subDir + "/" + Path.GetFileName(file)));
            }
            return element;
        }

        private static List<string> Sorted(string[] paths)
        {
            List<string> list = new List<string>(paths);
            list.Sort(StringComparer.Ordinal);
            return list;
        }

        private static int ParseInt(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
