/*
 * Renders img tags and related markup from image paths. Every img ends in the dictionary-based
 * Image overload, which writes src before merging caller attributes and can move src to
 * data-original. The sized overloads first rewrite the path through GetResizeImagePath into a
 * query string of width, height, crop and fallback options. PhotoGallery combines both, wrapping a
 * resized thumbnail in a link to a larger resized copy, and Svg inlines an SVG file's text instead
 * of linking to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;

namespace Norvovex.Cms.HtmlHelpers
{
    public static class ImageExtensions
    {
        public static MvcHtmlString Image(this HtmlHelper htmlHelper, string src)
        {
            if (string.IsNullOrWhiteSpace(src))
            {
                throw new ArgumentNullException("src");
            }
            
            // The cast selects the dictionary overload, which then uses its lazy default of false.
            return htmlHelper.Image(src, (IDictionary<string, object>)null);
        }

        public static MvcHtmlString Image(this HtmlHelper htmlHelper, string src, object imageAttributes)
        {
            if (string.IsNullOrWhiteSpace(src)) {
                throw new ArgumentNullException("src");
            }

            return htmlHelper.Image(src, HtmlHelper.AnonymousObjectToHtmlAttributes(imageAttributes), false);
        }

        public static MvcHtmlString Image(this HtmlHelper htmlHelper, string src, IDictionary<string, object> imageAttributes, bool lazy = false)
        {
            if (string.IsNullOrWhiteSpace(src))
            {
                throw new ArgumentNullException("src");
            }
            
            var img = new TagBuilder("img");

            // src is merged before the caller attributes, and merging keeps existing keys, so a
            // src in imageAttributes is ignored.
            img.MergeAttribute("src", src);
            img.MergeAttributes(imageAttributes);

            var imgTag = img.ToString(TagRenderMode.SelfClosing);

            // Lazy mode rewrites the rendered string, so the address ends up only in
            // data-original, e.g. <img data-original="/a.jpg" />.
            if (lazy)
                imgTag = imgTag.Replace(" src=", " data-original=");

            return MvcHtmlString.Create(imgTag);
        }

        public static TagBuilder AddValidationRules(this TagBuilder tag, string validationRules)
        {
            return tag;
        }

        public static MvcHtmlString Image(this HtmlHelper htmlHelper, string src, string nullimagesrc, int width, int height, bool crop, bool deleteOriginal, object imageAttributes)
        {  
            // A blank nullimagesrc falls back to a fixed spacer image, which is used unresized
            // when src is blank.
            if (string.IsNullOrWhiteSpace(nullimagesrc))
            {
                nullimagesrc = "~/files/images/spacer.png";
            }

            var htmlAttrs = HtmlHelper.AnonymousObjectToHtmlAttributes(imageAttributes);

            if (string.IsNullOrWhiteSpace(src)) {
                return htmlHelper.Image(nullimagesrc, htmlAttrs, false);
            }
            
            // has404 turns on whenever a has404 key is present, whatever its value; the key also
            // stays in htmlAttrs and is rendered on the img.
            var has404 = imageAttributes != null && imageAttributes.ToDictionary().Any(x => x.Key == "has404");

            src = GetResizeImagePath(src, width, height, crop, deleteOriginal, has404);

            return htmlHelper.Image(src, htmlAttrs, false);
        }
        
        public static string GetResizeImagePath(string path, int width, int height, bool crop, bool deleteOriginal, bool has404 = false)
        {
            // Every "../" and "~/" is removed, so "~/../img/a.jpg" becomes "img/a.jpg". "~/" is
            // prefixed again before VirtualPathUtility.ToAbsolute, which roots the path at the
            // application.
            if (path.IndexOf("../", StringComparison.Ordinal) > -1)
            {
                path = path.Replace("../", "");
            }
            
            path = path.Replace("~/", "");

            var isPdf = Path.GetExtension(path).ToLowerInvariant() == ".pdf";
            
            // PDFs also request JPG output and a source render at three times each requested size.
            // Example: a.pdf at 100×0 gives ?format=jpg&scale=both&width=100&pdfwidth=300; a zero
            // or negative size adds nothing.
            var resizeQueryString = "?" + (isPdf ? "format=jpg&" : "") + "scale=both";

            if (width > 0)
            {
                resizeQueryString += string.Format("&width={0}", width);
                
                if (isPdf)
                {
                    resizeQueryString +=  string.Format("&pdfwidth={0}", (width * 3));
                }
            }

            if (height > 0)
            {
                resizeQueryString += string.Format("&height={0}", height);

                if (isPdf)
                {
                    resizeQueryString +=  string.Format("&pdfheight={0}", (height * 3));    
                }
            }

            // Cropping centres the crop area, and has404 names 404.png as the fallback image.
            if (crop)
                resizeQueryString += "&mode=crop&anchor=middlecenter";

            if (has404)
                resizeQueryString += "&404=404.png";

            path = "~/" + path + resizeQueryString;           

            return VirtualPathUtility.ToAbsolute(path);
        }
        
        public static MvcHtmlString Image(this HtmlHelper htmlHelper, string src, int width, int height, object imageAttributes = null)
        {
            if (string.IsNullOrWhiteSpace(src))
            {
                throw new ArgumentNullException("src");
            }

            // This shortcut always crops.
            return htmlHelper.Image(src, null, width, height, true, false, imageAttributes);
        }
        
        public static MvcHtmlString Image(this HtmlHelper htmlHelper, string src, int width, int height, bool crop, bool deleteOriginal, object imageAttributes = null)
        {
            return htmlHelper.Image(src, null, width, height, crop, deleteOriginal, imageAttributes);
        }
        
        public static MvcHtmlString ImageLazy(this HtmlHelper htmlHelper, string src, int width, int height, bool crop, bool deleteOriginal, object imageAttributes = null)
        {
            // Applies the same data-original rewrite as the lazy flag, after resizing.
            return MvcHtmlString.Create(htmlHelper.Image(src, null, width, height, crop, deleteOriginal, imageAttributes).ToString().Replace(" src=", " data-original="));
        }

        public static MvcHtmlString PhotoGallery(this HtmlHelper htmlHelper, IEnumerable<FileInfo> files, int width = 300, int height = 300, int largerSize = 0, bool crop = false, object attributes = null)
        {
            // Null or empty input gives empty markup. Each file's full path is turned into a
            // relative path by RelativePath and wrapped in an anchor around a width×height
            // thumbnail; the anchor's href points to an uncropped largerSize square copy with the
            // 404 fallback. With largerSize 0 the href carries no size parameters. Anchors are
            // concatenated in input order.
            return files == null || !files.Any() ? MvcHtmlString.Empty : MvcHtmlString.Create(files.Select(x => HttpContext.Current.RelativePath(x.FullName)).Aggregate("", (current, filePath) => { var a = new TagBuilder("a"); a.Attributes.Add("class", "photo-gallery-item fancybox"); a.Attributes.Add("rel", "photo-gallery"); a.Attributes.Add("href", GetResizeImagePath(filePath, largerSize, largerSize, false, false, true)); a.InnerHtml = htmlHelper.Image(filePath, width, height, crop, false, attributes).ToString(); return current + a.ToString(); }));
        }

        public static MvcHtmlString Svg(this HtmlHelper htmlHelper, string src, object htmlAttributes = null)
        {
            if (htmlHelper == null)
            {
                throw new ArgumentNullException("htmlHelper");
            }
            
            if (string.IsNullOrWhiteSpace(src)) {
                throw new ArgumentNullException("src");
            }
            
            var htmlAttrs = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);

            var filePath = htmlHelper.ViewContext.HttpContext.Server.MapPath(src);

            // A missing file yields empty markup rather than an error. An existing file's text is
            // placed unencoded inside a span carrying the caller's attributes.
            if (!File.Exists(filePath))
                return new MvcHtmlString("");

            var svg = new TagBuilder("span")
            {
                InnerHtml = File.ReadAllText(filePath)
            };

            svg.MergeAttributes(htmlAttrs);

            return MvcHtmlString.Create(svg.ToString());
        }
    }
}
