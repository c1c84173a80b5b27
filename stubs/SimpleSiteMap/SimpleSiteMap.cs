// Stand-in for SimpleSiteMap, which no package registry serves: only the members this project calls,
// written from its callers (MainController.SiteMap). Writes sitemaps.org XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace SimpleSiteMap
{
    public enum SitemapFrequency
    {
        Daily
    }

    public class SitemapNode
    {
        public SitemapNode(Uri url, DateTime lastModified, SitemapFrequency frequency, double priority, bool includeLastModified)
        {
            Url = url;
            LastModified = lastModified;
            Frequency = frequency;
            Priority = priority;
        }

        public Uri Url { get; }
        public DateTime LastModified { get; }
        public SitemapFrequency Frequency { get; }
        public double Priority { get; }
    }

    public class SitemapService
    {
        private const string Namespace = "http://www.sitemaps.org/schemas/sitemap/0.9";

        // a UTF-8 <urlset> listing the nodes in their order; a time without a zone counts as local time
        public string ConvertToXmlSitemap(IEnumerable<SitemapNode> nodes)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("urlset", Namespace);
                    foreach (var node in nodes)
                    {
                        writer.WriteStartElement("url", Namespace);
                        writer.WriteElementString("loc", Namespace, node.Url.AbsoluteUri);
                        writer.WriteElementString("lastmod", Namespace, new DateTimeOffset(node.LastModified).ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture));
                        writer.WriteElementString("changefreq", Namespace, node.Frequency.ToString().ToLowerInvariant());
                        writer.WriteElementString("priority", Namespace, node.Priority.ToString("0.0##", CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
