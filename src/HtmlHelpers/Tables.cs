/*
 * Exposes three TableFromExcel overloads that view code calls on an HtmlHelper to render an Excel
 * file as HTML. Each overload checks the source path and resolves it to a physical path through
 * the current request's Server.MapPath. It then hands the path and any table attributes to
 * Helpers.ExcelToHtml and returns that markup unchanged. The overloads differ only in how the
 * table attributes are given.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;

namespace Norvovex.Cms.HtmlHelpers
{
    public static class TableExtensions
    {
        public static MvcHtmlString TableFromExcel(this HtmlHelper htmlHelper, string source)
        {
            // A whitespace-only path such as "  " also throws, and it throws ArgumentNullException
            // rather than ArgumentException.
            if (String.IsNullOrWhiteSpace(source))
            {
                throw new ArgumentNullException("source");
            }
            // MapPath turns an application-relative path like "~/files/a.xlsx" into a disk path,
            // so ExcelToHtml always receives a filesystem location.
            var tableSource = htmlHelper.ViewContext.HttpContext.Server.MapPath(source);
            return Norvovex.Cms.Helpers.ExcelToHtml(tableSource, null);
        }
        public static MvcHtmlString TableFromExcel(this HtmlHelper htmlHelper, string source, object tableAttributes)
        {
            if (String.IsNullOrWhiteSpace(source))
            {
                throw new ArgumentNullException("source");
            }
            var tableSource = htmlHelper.ViewContext.HttpContext.Server.MapPath(source);
            // Underscores in anonymous-object member names become hyphens, so new { data_id = 5 }
            // yields a "data-id" attribute. A null object stays null, as in the first overload.
            RouteValueDictionary rs = tableAttributes != null ? HtmlHelper.AnonymousObjectToHtmlAttributes(tableAttributes) : null;
            return Norvovex.Cms.Helpers.ExcelToHtml(tableSource, rs);
        }
        public static MvcHtmlString TableFromExcel(this HtmlHelper htmlHelper, string source, IDictionary<string, object> tableAttributes)
        {
            if (String.IsNullOrWhiteSpace(source))
            {
                throw new ArgumentNullException("source");
            }

            var tableSource = htmlHelper.ViewContext.HttpContext.Server.MapPath(source);

            return Norvovex.Cms.Helpers.ExcelToHtml(tableSource, tableAttributes);
        }
    }
}
