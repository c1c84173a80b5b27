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
    /// <summary>The sitemaps.org &lt;changefreq&gt; values (written in lower case).</summary>
    public enum SitemapFrequency
    {
        Always,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly,
        Never
    }

    public class SitemapNode
    {
        /// <param name="url">Absolute address of the page (&lt;loc&gt;).</param>
        /// <param name="lastModified">Last change of the page (&lt;lastmod&gt;, W3C datetime).</param>
        /// <param name="frequency">&lt;changefreq&gt;.</param>
        /// <param name="priority">&lt;priority&gt;, 0.0 to 1.0.</param>
        /// <param name="includeLastModified">Whether &lt;lastmod&gt; is written.</param>
        public SitemapNode(Uri url, DateTime lastModified, SitemapFrequency frequency, double priority, bool includeLastModified)
        {
            if (url == null) throw new ArgumentNullException(nameof(url));
            if (!url.IsAbsoluteUri) throw new ArgumentException("A sitemap needs absolute addresses: " + url, nameof(url));
            if (double.IsNaN(priority) || priority < 0 || priority > 1) throw new ArgumentOutOfRangeException(nameof(priority));
            Url = url;
            LastModified = lastModified;
            Frequency = frequency;
            Priority = priority;
            IncludeLastModified = includeLastModified;
        }

        public Uri Url { get; }
        public DateTime LastModified { get; }
        public SitemapFrequency Frequency { get; }
        public double Priority { get; }
        public bool IncludeLastModified { get; }
    }

    public class SitemapService
    {
        private const string Namespace = "http://www.sitemaps.org/schemas/sitemap/0.9";

        /// <summary>A UTF-8 sitemaps.org &lt;urlset&gt; document listing the nodes in their order.</summary>
        public string ConvertToXmlSitemap(IEnumerable<SitemapNode> nodes)
        {
            if (nodes == null) throw new ArgumentNullException(nameof(nodes));
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("urlset", Namespace);
                    foreach (var node in nodes)
                    {
                        if (node == null) continue;
                        writer.WriteStartElement("url", Namespace);
                        writer.WriteElementString("loc", Namespace, node.Url.AbsoluteUri);
                        if (node.IncludeLastModified)
                            writer.WriteElementString("lastmod", Namespace, W3CDateTime(node.LastModified));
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

        // e.g. 2024-05-01T13:45:00+03:00 (a time without a zone counts as local time), or ...Z for UTC
        private static string W3CDateTime(DateTime value)
        {
            if (value.Kind == DateTimeKind.Utc)
                return value.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
            return new DateTimeOffset(value).ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);
        }
    }
}
