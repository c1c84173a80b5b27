/*
 * Builds download-link markup for files on the server. FileDownloadInfo reads a mapped file once,
 * in its constructor, and derives its MIME type, byte size, readable size text and icon and CSS
 * class names from the extension. FileSize turns a byte count into a one-decimal number with a
 * binary unit. FileUrl maps the virtual path to disk, builds a FileDownloadInfo, picks either an
 * action URL or a content URL, and nests icon, name, size and download-icon spans inside one
 * anchor; the other overloads only fix some of its switches.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;

namespace Norvovex.Cms.HtmlHelpers
{
    public class FileDownloadInfo
    {
        /// <summary>
        /// When the mapped file does not exist the constructor returns early. MimeType, Icon,
        /// IconFa5Pro, ClassName and HumanReadableSize then stay null and Size stays 0, while Name
        /// and Extension still come from Info.
        /// </summary>
        public FileDownloadInfo(string filePath)
        {
            Info = new FileInfo(filePath);

            if (!Info.Exists)
                return;

            MimeType = MimeMapping.GetMimeMapping(Info.Name);
            Size = Info.Length;
            HumanReadableSize = FileSize.ToHumanReadableFileSize(Size);
            
            // Extension is already lower-cased and here loses its dot, so "Report.XLSX" matches
            // "xlsx". A file without an extension gives "" and falls to the default case. Each
            // case sets the older icon name, the newer icon name and a CSS class together, so a
            // new file type needs all three.
            switch (Extension.Replace(".", ""))
            {
                case "xls":
                case "xlsx":
                    Icon = "fa-file-excel-o";
                    IconFa5Pro = "fa-file-excel";
                    ClassName = "file-excel";
                    break;
                case "ppt":
                case "pptx":
                    Icon = "fa-file-powerpoint-o";
                    IconFa5Pro = "fa-file-powerpoint";
                    ClassName = "file-powerpoint";
                    break;
                case "doc":
                case "docx":
                    Icon = "fa-file-word-o";
                    IconFa5Pro = "fa-file-word";
                    ClassName = "file-word";
                    break;
                case "jpg":
                case "jpeg":
                case "gif":
                case "png":
                case "tif":
                case "tiff":
                case "bmp":
                    Icon = "fa-file-photo-o";
                    IconFa5Pro = "fa-file-image";
                    ClassName = "file-photo";
                    break;
                case "pdf":
                    Icon = "fa-file-pdf-o";
                    IconFa5Pro = "fa-file-pdf";
                    ClassName = "file-pdf";
                    break;
                case "mp4":
                case "avi":
                case "ogg":
                case "xvid":
                case "vid":
                    Icon = "fa-file-video-o";
                    IconFa5Pro = "fa-file-video";
                    ClassName = "file-video";
                    break;
                case "txt":
                case "csv":
                case "log":
                    Icon = "fa-file-text-o";
                    IconFa5Pro = "fa-file-alt";
                    ClassName = "file-text";
                    break;
                case "zip":
                case "rar":
                case "7z":
                    Icon = "fa-file-archive-o";
                    IconFa5Pro = "fa-file-archive";
                    ClassName = "file-archive";
                    break;
                default:
                    Icon = "fa-file-o";
                    IconFa5Pro = "fa-file";
                    ClassName = "file-file";
                    break;
            }
        }

        public string Name => Info.Name;

        /// <summary>
        /// Includes the leading dot and is empty when the name has no extension.
        /// </summary>
        public string Extension => Info.Extension.ToLowerInvariant();

        public string MimeType { get; }

        public FileInfo Info { get; }

        public string Icon { get; }

        public string IconFa5Pro { get; }

        public string ClassName { get; }

        public long Size { get; set; }

        public string HumanReadableSize { get; set; }
    }
    
    /// <summary>
    /// Every overload converts through ConvertFileSize first and differs only in how the number is
    /// formatted before one space and the unit are appended.
    /// </summary>
    public static class FileSize
    {
        public static string ToHumanReadableFileSize(this long byteCount)
        {
            var result = ConvertFileSize(byteCount);
            // Default double formatting drops trailing zeros, so 1536 bytes gives "1.5 KB" and
            // 2048 bytes gives "2 KB".
            return result.Item1 + " " + result.Item2;
        }

        public static string ToHumanReadableFileSize(this long byteCount, string format)
        {
            var result = ConvertFileSize(byteCount);
            return result.Item1.ToString(format) + " " + result.Item2;
        }
        
        public static string ToHumanReadableFileSize(this long byteCount, IFormatProvider format)
        {
            var result = ConvertFileSize(byteCount);
            return result.Item1.ToString(format) + " " + result.Item2;
        }

        public static string ToHumanReadableFileSize(this long byteCount, string format, IFormatProvider provider)
        {
            var result = ConvertFileSize(byteCount);

            var resultStr = "";
            // A blank or whitespace format counts as no format and a null provider as no provider,
            // and the four branches pick the matching double.ToString overload. With "N2" and no
            // provider, 1536 bytes gives "1.50 KB" using the current culture's separators.
            if (!string.IsNullOrWhiteSpace(format) && provider != null)
            {
                resultStr = result.Item1.ToString(format, provider);    
            }
            else if (!string.IsNullOrWhiteSpace(format) && provider == null)
            {
                resultStr = result.Item1.ToString(format);
            }
            else if (string.IsNullOrWhiteSpace(format) && provider != null)
            {
                resultStr = result.Item1.ToString(provider);
            }
            else
            {
                resultStr = result.Item1.ToString();
            }

            return resultStr + " " + result.Item2;
        }

        /// <summary>
        /// Returns the signed value, rounded to one decimal, together with its unit. The unit index
        /// is the whole number of times 1024 divides in, found with a base-1024 logarithm.
        /// </summary>
        private static Tuple<double, string> ConvertFileSize(long byteCount)
        {
            string[] sizes = {"B", "KB", "MB", "GB", "TB", "PB", "EB"};

            Tuple<double, string> result = new Tuple<double, string>(0, sizes[0]);

            // Zero returns 0 B up front because its logarithm is negative infinity, which would
            // make the Int32 conversion below throw.
            if (byteCount == 0)
                return result;

            long bytes = Math.Abs(byteCount);
            // Example: 1536 bytes gives log1024 ≈ 1.06, so place is 1 and 1536 / 1024 = 1.5 KB;
            // 1048576 gives place 2 and 1 MB. long.MaxValue is about 8 EB, so place stays within
            // the seven units. The sign is reapplied afterwards, so -2048 gives -2 KB.
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 1);

            return new Tuple<double, string>(Math.Sign(byteCount) * num, sizes[place]);
        }
    }
    
    public static class FileExtensions
    {
        public static MvcHtmlString FileUrl(this HtmlHelper htmlHelper, string path, string title, bool showPath, bool showSize, string sizeFormat, IFormatProvider sizeFormatProvider, bool showDownloadIcon, string downloadTitle, object htmlAttributes, bool fa5 = false, string iconClass = "fal")
        {
            // Only a blank path is rejected; a path that maps to a missing file still renders a
            // link with a 0 B size.
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException("path");
            }

            var server = htmlHelper.ViewContext.HttpContext.Server;
            var fileInfo = new FileDownloadInfo(server.MapPath(path));
            var urlHelper = new UrlHelper(htmlHelper.ViewContext.RequestContext);
            // A path holding a 36-character GUID, with optional braces, followed by /Files/ and a
            // file name goes through the Home controller's DownloadPageFile action; any other path
            // becomes a content URL. Example:
            // "~/p/{3f2504e0-4f89-11d3-9a0c-0305e82c3301}/Files/a.pdf" gives pageId
            // "3f2504e04f8911d39a0c0305e82c3301" (N format, no hyphens) and file "a.pdf". new Guid
            // throws FormatException when the matched characters are not in GUID layout.
            var pageFile = System.Text.RegularExpressions.Regex.Match(path, @"\{?([0-9a-fA-F-]{36})\}?/Files/(.+)$");
            var url = pageFile.Success ? urlHelper.Action("DownloadPageFile", "Home", new { pageId = new Guid(pageFile.Groups[1].Value).ToString("N"), file = pageFile.Groups[2].Value }) : urlHelper.Content(path);

            var fileUrl = new TagBuilder("a");
            
            // Caller attributes are merged first. MergeAttribute keeps existing keys, so a
            // caller-supplied href or title wins over the computed ones, and AddCssClass adds to
            // any caller class.
            if (htmlAttributes != null)
                fileUrl.MergeAttributes(HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));

            fileUrl.AddCssClass("page-files-file");
            fileUrl.AddCssClass(fileInfo.ClassName);
            fileUrl.MergeAttribute("href", url);

            if (!string.IsNullOrWhiteSpace(title))
                fileUrl.MergeAttribute("title", title);

            var fileTypeIconSpan = new TagBuilder("span");
            
            fileTypeIconSpan.AddCssClass("file-type-icon");
            
            // iconClass sets the icon style family, and fa5 picks which of the two icon names from
            // FileDownloadInfo is used.
            var fileTypeIconElement = new TagBuilder("i");

            fileTypeIconElement.AddCssClass(iconClass);
            fileTypeIconElement.AddCssClass("fa-fw");
            
            if (fa5)
                fileTypeIconElement.AddCssClass(fileInfo.IconFa5Pro);
            else
                fileTypeIconElement.AddCssClass(fileInfo.Icon);

            fileTypeIconSpan.InnerHtml = fileTypeIconElement.ToString();

            // This assignment replaces InnerHtml. Every later part is appended with += in display
            // order: icon, name with size, download icon.
            fileUrl.InnerHtml = fileTypeIconSpan.ToString();
            
            var fileNameSpan = new TagBuilder("span");

            fileNameSpan.AddCssClass("file-name");

            // With a title, the file name shows only as a nested file-path span and only when
            // showPath is set; without a title, the file name itself is the label.
            if (!string.IsNullOrWhiteSpace(title))
            {
                fileNameSpan.InnerHtml = title;

                if (showPath)
                    fileNameSpan.InnerHtml += "<span class=\"file-path\">" + fileInfo.Name + "</span>";
            }
            else
            {
                fileNameSpan.InnerHtml = fileInfo.Name;
            }

            if (showSize)
            {
                var fileSizeSpan = new TagBuilder("span");

                fileSizeSpan.AddCssClass("file-size");
            
                // The size span is placed inside the name span, through TagBuilder's string
                // rendering.
                fileSizeSpan.InnerHtml = fileInfo.Size.ToHumanReadableFileSize(sizeFormat, sizeFormatProvider);

                fileNameSpan.InnerHtml += fileSizeSpan;
            }

            fileUrl.InnerHtml += fileNameSpan;

            if (showDownloadIcon)
            {
                // Only a null downloadTitle gets the built-in default; an empty string is kept and
                // renders an empty title.
                downloadTitle = downloadTitle ?? "Dosyayı indir";

                var downloadIconSpan = new TagBuilder("span");

                downloadIconSpan.AddCssClass("download-icon");
                
                downloadIconSpan.InnerHtml = "<i class=\"" + iconClass + " fa-download\" title=\"" + downloadTitle + "\"></i>";
                    
                fileUrl.InnerHtml += downloadIconSpan;
            }
         
            return MvcHtmlString.Create(fileUrl.ToString());
        }
        
        public static MvcHtmlString FileUrl(this HtmlHelper htmlHelper, string path, string title, string sizeFormat, IFormatProvider sizeFormatProvider, string downloadTitle, object htmlAttributes, bool fa5 = false, string iconClass = "fal")
        {
            // Switches on path, size and download icon.
            return htmlHelper.FileUrl(path, title, true, true, sizeFormat, sizeFormatProvider, true, downloadTitle, htmlAttributes, fa5, iconClass);
        }
        
        public static MvcHtmlString PageFileUrl(this HtmlHelper htmlHelper, string path, string downloadTitle, bool fa5 = false, string iconClass = "fal")
        {
            // Uses no title, so the file name is the label, and shows the size with two decimals,
            // e.g. "1.50 KB".
            return htmlHelper.FileUrl(path, null, false, true, "N2", null, true, downloadTitle, null, fa5, iconClass);
        }
        
        public static MvcHtmlString PageFileUrl(this HtmlHelper htmlHelper, string path, string downloadTitle, object htmlAttributes, bool fa5 = false, string iconClass = "fal")
        {
            // Shows no size; of the two PageFileUrl overloads, only this one forwards
            // htmlAttributes.
            return htmlHelper.FileUrl(path, null, false, false, null, null, true, downloadTitle, htmlAttributes, fa5, iconClass);
        }
    }
}
