/*
 * Appends the file's last-write time in UTC ticks as a v query value, so the URL changes whenever
 * the file changes; a missing file gets its plain content URL.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace Norvovex.Cms.HtmlHelpers
{
    public static class UrlHelpers
    {
        public static string ContentWithVersion(this UrlHelper helper, string src)
        {
            if (string.IsNullOrWhiteSpace(src))
                throw new ArgumentNullException("src");

            var fileInfo = new FileInfo(HttpContext.Current.Server.MapPath(src));

            if (!fileInfo.Exists)
                return helper.Content(src);

            var version = fileInfo.LastWriteTimeUtc.Ticks.ToString();

            return helper.Content(src + "?v=" + version);
        }
    }
}
