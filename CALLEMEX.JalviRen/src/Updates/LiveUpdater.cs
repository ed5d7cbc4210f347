/*
 * Checks an update server for newer versions of the program's products and downloads the files of
 * an update into a local folder tree. Local products come from loaded assemblies that carry the
 * product-update attribute, and the server address comes from Autoupdate.xml beside the
 * executable. Each product is queried with an HTTP GET, and the XML reply becomes a ProductUpdate.
 * CheckForUpdates checks the installed products first, then asks the server for its full product
 * list and checks the names that are not installed. DownloadUpdate saves an update's content file
 * and script lists under a folder per product and version, and CombineWithin keeps each computed
 * path inside its base folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Net;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using System.Text.RegularExpressions;

using CALLEMEX.Common.Util;

// The program is the product "JalviRen" on the update server, the name Autoupdate.xml gives it.
[assembly: AssemblyProductUpdate("JalviRen")]

namespace CALLEMEX.JalviRen.Updates
{
    /// <summary>
    /// Stateless apart from the cached ARev value; every public step reaches the server through
    /// GetUpdateURI and ProductCheck, and all network and XML errors propagate to the caller.
    /// </summary>
    internal class LiveUpdater
    {
        /// <summary>
        /// Filled on first read of ARev and reused afterwards, so Program.ARev is read once per
        /// process.
        /// </summary>
        private static int? s_arev = null;
        private static int ARev
        {
            get
            {
                if (!s_arev.HasValue) s_arev = Program.ARev;
                return s_arev.Value;
            }
        }

        /// <summary>
        /// Products that are installed locally come first in the result, sorted by name, followed
        /// by updates for products the server lists but the program does not have; each of the two
        /// groups is sorted on its own.
        /// </summary>
        internal static List<ProductUpdate> CheckForUpdates()
        {
            List<Product> products = GetProducts();
            string updateURI = GetUpdateURI();

            List<ProductUpdate> updates = new List<ProductUpdate>();
            // Collects every local name, including products with no update, so that
            // CheckForNewProducts does not report them again as new.
            List<string> prodNames = new List<string>();

            foreach (Product product in products)
            {
                prodNames.Add(product.Name);
                ProductUpdate update = ProductCheck(updateURI, product);
                if (update != null) updates.Add(update);
            }

            updates = updates.OrderBy(u => u.Product.Name).ToList();
            
            updates.AddRange(CheckForNewProducts(prodNames));

            return updates;
        }

        /// <summary>
        /// Names in productNames are skipped; any other product the server lists is checked with a
        /// null version, which ProductCheck sends as version 0 and revision 0, so any version the
        /// server offers counts as an update.
        /// </summary>
        internal static List<ProductUpdate> CheckForNewProducts(List<string> productNames)
        {
            string updateURI = GetUpdateURI();

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(String.Format("{0}?Action=ListProducts&Arev={1}", updateURI, ARev));
            req.Method = "GET";
            WebResponse resp = req.GetResponse();

            XmlDocument xml = new XmlDocument();
            using (Stream str = resp.GetResponseStream())
            {
                xml.Load(str);
            }
            resp.Close();

            List<ProductUpdate> updates = new List<ProductUpdate>();

            // An empty reply yields no root element, and the method then returns an empty list.
            if (xml.DocumentElement != null)
            {
                XPathNavigator nav = xml.DocumentElement.CreateNavigator();

                // Only Product elements directly under the root are read; the loop walks them as
                // siblings through MoveToNext.
                bool readNext = nav.MoveToChild("Product", "");
                while (readNext)
                {
                    string prodName = null;

                    if (nav.MoveToChild("Name", ""))
                    {
                        prodName = nav.Value;
                        // Returns the navigator from Name to its Product element, so MoveToNext
                        // looks for the next Product sibling rather than a sibling of Name.
                        nav.MoveToParent();
                    }

                    // A Product without a Name child, or one already installed, is skipped.
                    if (prodName != null && !productNames.Contains(prodName))
                    {
                        Product p = new Product(prodName);
                        ProductUpdate u = ProductCheck(updateURI, p);
                        if (u != null) updates.Add(u);
                    }

                    readNext = nav.MoveToNext("Product", "");
                }

            }

            return updates.OrderBy(u => u.Product.Name).ToList();
        }


        /// <summary>
        /// Reads the server address from the UpdateURI text under the AutoUpdate root of
        /// Autoupdate.xml in the executable's folder; the file is loaded again on each call.
        /// </summary>
        private static string GetUpdateURI()
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Autoupdate.xml"));

            XmlNode uriNode = xml.DocumentElement.SelectSingleNode("/AutoUpdate/UpdateURI/text()");
            return uriNode.Value;
        }

        /// <summary>
        /// Builds the product list from Product elements anywhere in Autoupdate.xml rather than
        /// from loaded assemblies.
        /// </summary>
        private static List<Product> GetProductsOld()
        {
            //products we want to update
            List<Product> products = new List<Product>();
            //load the Autoupdate.xml file
            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Autoupdate.xml"));
            //select the server url


            XmlNode uriNode = xml.DocumentElement.SelectSingleNode("/AutoUpdate/UpdateURI/text()");
            string updateURI = uriNode.Value;
            //select all the products

            List<ProductUpdate> updates = new List<ProductUpdate>();

            foreach (XmlNode prod in xml.DocumentElement.SelectNodes("//Product"))
            {
                XPathNavigator nav = ((XmlElement)prod).CreateNavigator();
                nav.MoveToChild("Name", "");
                string prodName = nav.Value;
                nav.MoveToParent();

                nav.MoveToChild("Version", "");
                string prodVersion = nav.Value;
                nav.MoveToParent();

                nav.MoveToChild("Revision", "");
                // Version and Revision are joined with a 0 build number: Version "2.1" and
                // Revision 7 give 2.1.0.7.
                int prodRevision = nav.ValueAsInt;

                Product p = new Product(prodName, new Version(String.Format("{0}.0.{1}", prodVersion, prodRevision)));
                products.Add(p);
            }

            return products;
        }

        /// <summary>
        /// Only assemblies already loaded into the current AppDomain when this runs are seen; any
        /// assembly whose attribute yields a null or empty name is left out.
        /// </summary>
        private static List<Product> GetProducts()
        {
            List<Product> products = new List<Product>();

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                string productName = null;
                productName = AssemblyProductUpdateAttribute.GetProductName(assembly);

                if (!String.IsNullOrEmpty(productName))
                {
                    // The version comes from the assembly name, so it has all four parts that
                    // ProductCheck sends.
                    Version prodVersion = assembly.GetName().Version;

                    Product p = new Product(productName, prodVersion);
                    products.Add(p);
                }
            }

            return products;
        }

        private static ProductUpdate ProductCheck(string updateURI, Product product)
        {
            ProductUpdate result = null;

            //create the request
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(String.Format("{0}?Product={1}&Version={2}&Rev={3}&Arev={4}",
                updateURI, product.Name, product.Version != null ? product.Version.ToString(2) : "0", product.Version != null ? product.Version.Revision : 0, ARev));
            req.Method = "GET";

            HttpWebResponse httpResp = (HttpWebResponse)req.GetResponse();

            //load the xml response into an xml doc
            XmlDocument xml = new XmlDocument();
            using (Stream s = httpResp.GetResponseStream())
            {
                xml.Load(s);
            }
            httpResp.Close();

            // Version, Revision, UpdateContentURI, UpdateSQLScriptURIs and UpdatePythonScriptURIs
            // must all be direct children of the root, or goodXml turns false; UpdateDynamicURIs
            // is optional. Each lookup starts from the root, so the order of these elements in the
            // reply does not matter.
            if (xml.DocumentElement != null)
            {
                bool goodXml = true;
                Version newVersion = null;
                string updateConentURI = null;
                List<string> updateSQLScriptURIs = null;
                List<string> updatePythonScriptURIs = null;
                List<string> updateDynamicURIs = null;

                XPathNavigator nav = xml.DocumentElement.CreateNavigator();

                //version
                if (nav.MoveToChild("Version", ""))
                {
                    string version = nav.Value;
                    while (Regex.IsMatch(version, @"^\d+(\.\d+){0,2}$"))
                    {
                        version += ".0";
                    }
                    newVersion = new Version(version);
                    nav.MoveToParent();

                    //revision
                    if (nav.MoveToChild("Revision", ""))
                    {
                        // The fourth part is replaced by Revision: Version "2.1" with Revision 15
                        // gives 2.1.0.15.
                        newVersion = new Version(newVersion.Major, newVersion.Minor, newVersion.Build, nav.ValueAsInt);
                        nav.MoveToParent();

                        //update content uri
                        if (nav.MoveToChild("UpdateContentURI", ""))
                        {
                            updateConentURI = nav.Value;
                            nav.MoveToParent();

                            //update sql script list
                            if (nav.MoveToChild("UpdateSQLScriptURIs", ""))
                            {

                                // The list is created even when it has no href children, so an
                                // empty script list is still a valid reply.
                                updateSQLScriptURIs = new List<string>();
                                //sql script list
                                if (nav.MoveToChild("href", ""))
                                {
                                    do
                                    {
                                        updateSQLScriptURIs.Add(nav.Value);
                                    }
                                    while (nav.MoveToNext("href", ""));
                                    // The first MoveToParent leaves the last href for the list
                                    // element, and the second returns to the root, where the next
                                    // MoveToChild lookup must start.
                                    nav.MoveToParent();
                                }
                                nav.MoveToParent();

                                //update python script list
                                if (nav.MoveToChild("UpdatePythonScriptURIs", ""))
                                {
                                    //python script list
                                    updatePythonScriptURIs = new List<string>();
                                    if (nav.MoveToChild("href", ""))
                                    {
                                        do
                                        {
                                            updatePythonScriptURIs.Add(nav.Value);
                                        }
                                        while (nav.MoveToNext("href", ""));
                                        nav.MoveToParent();
                                    }
                                    nav.MoveToParent();

                                    //dynamic file list
                                    if (nav.MoveToChild("UpdateDynamicURIs", ""))
                                    {
                                        updateDynamicURIs = new List<string>();
                                        if (nav.MoveToChild("href", ""))
                                        {
                                            do
                                            {
                                                updateDynamicURIs.Add(nav.Value);
                                            }
                                            while (nav.MoveToNext("href", ""));
                                            nav.MoveToParent();
                                        }
                                        nav.MoveToParent();
                                    }

                                }
                                else goodXml = false;

                            }
                            else goodXml = false;

                        }
                        else goodXml = false;

                    }
                    else goodXml = false;

                }
                else goodXml = false;

                if (goodXml)
                {
                    // By this point both script lists are non-null, which the ProductUpdate
                    // constructor needs because it copies them without a null check.
                    result = new ProductUpdate(product, newVersion, updateConentURI, updateSQLScriptURIs, updatePythonScriptURIs, updateDynamicURIs);
                }
            }

            return result;
        }

        internal static void DownloadUpdate(ProductUpdate update, string path)
        {
            // CombineWithin throws if the name and version from the server resolve to a folder
            // outside path.
            string updatePath = CombineWithin(path, String.Format("{0}\\{1}", update.Product.Name, update.NewVersion));
            string fileDir = Path.Combine(updatePath, "files");
            string sqlDir = Path.Combine(Path.Combine(updatePath, "scripts"), "sql");
            string pythonDir = Path.Combine(Path.Combine(updatePath, "scripts"), "python");
            string dynamicDir = Path.Combine(updatePath, "dynamic");

            // The content file is saved under its own name, with no number prefix.
            DownloadFile(fileDir, update.UpdateContentURI);
            DownloadFiles(sqlDir, update.UpdateSQLScriptURIs);
            DownloadFiles(pythonDir, update.UpdatePythonScriptURIs);
            DownloadFiles(dynamicDir, update.UpdateDynamicURIs);
        }

        /// <summary>
        /// Saves files in list order and prefixes each name with its zero-padded position so the
        /// order survives in the folder listing.
        /// </summary>
        private static string[] DownloadFiles(string saveDir, IEnumerable<string> uris)
        {
            List<string> downloadedFiles = new List<string>();

            // Padding width is the digit count of the list size: 12 URIs give width 2 and names
            // 00x to 11x; an empty list gives width 1 and downloads nothing.
            int maxCount = uris.Count().ToString().Length;
            int counter = 0;
            foreach (string uri in uris)
            {
                string file = DownloadFile(saveDir, uri, counter, maxCount);
                downloadedFiles.Add(file);
                counter++;
            }

            return downloadedFiles.ToArray();
        }

        private static string DownloadFile(string saveDir, string uri)
        {
            return DownloadFile(saveDir, uri, 0, 0);
        }

        /// <summary>
        /// Creates saveDir if needed and returns the local path whether the file was downloaded or
        /// already there.
        /// </summary>
        private static string DownloadFile(string saveDir, string uri, int counter, int padding)
        {
            string savePath = null;

            //if it's not there, make it there
            if (!Directory.Exists(saveDir))
            {
                Directory.CreateDirectory(saveDir);
            }


            using (WebClient webClient = new WebClient())
            {
                // The escaped form is used only for the request; the file name below is taken from
                // the unescaped URI.
                string escapedURI = Uri.EscapeUriString(uri);

                string filename = Path.GetFileName(uri);
                if (padding > 0)
                {
                    string countstring = new string('0', padding);
                    // counter 3 with padding 2 uses the format "00", turning "setup.sql" into
                    // "03setup.sql".
                    filename = counter.ToString(countstring) + filename;
                }
                savePath = CombineWithin(saveDir, filename);
                // An existing file is kept and not fetched again, so a repeated download of the
                // same update skips files already saved.
                if (!File.Exists(savePath))
                {
                    webClient.DownloadFile(escapedURI, savePath);
                }

            }

            //return the save path that it can be applied later
            return savePath;
        }

        private static string CombineWithin(string baseDir, string relativePath)
        {
            string fullBase = Path.GetFullPath(String.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(fullBase, relativePath));
            if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException(String.Format("Update path '{0}' lies outside the folder '{1}'.", relativePath, fullBase));
            }
            // When the check passes, the result is built from the original, unresolved arguments,
            // so a relative base stays relative.
            return Path.Combine(baseDir, relativePath);
        }

        #region nested types

        /// <summary>
        /// Holds one server reply. Each URI list is copied on construction and handed out
        /// read-only, so callers cannot change what DownloadUpdate will fetch.
        /// </summary>
        internal class ProductUpdate
        {
            private Product product;
            private Version newVersion;
            private string updateContentURI;
            private List<string> updateSQLScriptURIs;
            private List<string> updatePythonScriptURIs;
            private List<string> updateDynamicURIs;

            internal ProductUpdate(Product product, Version newVersion, string updateContentURI, List<string> updateSQLScriptURIs, List<string> updatePythonScriptURIs, List<string> updateDynamicURIs)
            {
                this.product = product;
                this.newVersion = newVersion;
                this.updateContentURI = updateContentURI;

                this.updateSQLScriptURIs = new List<string>(updateSQLScriptURIs);
                this.updatePythonScriptURIs = new List<string>(updatePythonScriptURIs);
                // A reply without UpdateDynamicURIs is stored as an empty list, so
                // UpdateDynamicURIs never returns null and DownloadFiles simply saves nothing.
                this.updateDynamicURIs = updateDynamicURIs != null ? new List<string>(updateDynamicURIs) : new List<string>();
            }

            public Product Product
            {
                get { return product; }
            }

            public Version NewVersion
            {
                get { return newVersion; }
            }

            public string UpdateContentURI
            {
                get { return updateContentURI; }
            }

            public ReadOnlyCollection<string> UpdateSQLScriptURIs
            {
                get { return updateSQLScriptURIs.AsReadOnly(); }
            }

            public ReadOnlyCollection<string> UpdatePythonScriptURIs
            {
                get { return updatePythonScriptURIs.AsReadOnly(); }
            }

            public ReadOnlyCollection<string> UpdateDynamicURIs
            {
                get { return updateDynamicURIs.AsReadOnly(); }
            }
        }

        /// <summary>
        /// A product name with an optional version; the version is null for products known only
        /// from the server's list, and ProductCheck then sends 0.
        /// </summary>
        internal class Product
        {
            private string name;
            private Version version;

            internal Product(string name)
            {
                this.name = name;
                this.version = null;
            }

            internal Product(string name, Version version)
            {
                this.name = name;
                this.version = version;
            }

            public string Name
            {
                get { return name; }
            }

            public Version Version
            {
                get { return version; }
            }
        }
        #endregion
    }
}
