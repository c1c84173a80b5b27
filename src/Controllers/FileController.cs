/*
 * Serves generated and stored files: a random captcha image, resized copies of site images cached
 * on disk under App_Data/Temp, and downloads restricted to the files/downloads folder. Each
 * resized copy is keyed by source path, requested size, flags and the source's last write time. A
 * changed source therefore gets a new cache file, and the older copy is left on disk.
 */
using System;
using System.IO;
using System.Net.Mime;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using System.Web.Mvc;
using Performans.NET;
using Performans.NET.Strings;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Helpers;
using Norvovex.Cms.Models;
using Norvovex.Cms.Services;

namespace Norvovex.Cms.Controllers
{
    public class FileController : BaseController
    {
        public ActionResult Captcha()
        {
            // Six uppercase alphanumeric characters are drawn into a 120 by 25 JPEG; Imaging
            // receives the text together with the "ASPCAPTCHA" name, and this method keeps no copy
            // of it.
            var image = Imaging.GenerateCaptchaImage(RandomText.Generate(6, 6, RandomText.TextType.AlphaNumeric).ToUpperInvariant(), "ASPCAPTCHA", 120, 25, "#FFFFFF", "#F7F7F7", "Arial", "#000000", 10);
            return File(image.ToByte(), "image/jpeg");
        }

        public ActionResult ResizeImage(string image, int width, int height, int crop, int deleteOriginal)
        {
            // The incoming value is overwritten, so the cache name always carries 0 and Imaging is
            // always told not to delete the original.
            deleteOriginal = 0;
            string imagePath = "~/" + image; //HTML içerisinden ~/ olmadan geliyor 
            if (!Directory.Exists(Server.MapPath("~/App_Data/Temp")))
                Directory.CreateDirectory(Server.MapPath("~/App_Data/Temp"));

            string fileName = Path.GetFileName(imagePath);
            string fPath = Server.MapPath(imagePath);

            // A missing source returns 404 before GetCachedFileName runs, which reads that file's
            // last write time.
            if (!System.IO.File.Exists(fPath))
                return new HttpNotFoundResult();

            string resizedFileName = GetCachedFileName(imagePath, width, height, crop, deleteOriginal);
            string resizedPath = Server.MapPath("~/App_Data/Temp/" + resizedFileName);
            // The cache name always ends in .jpg, so this resolves to the JPEG type whatever the
            // source format is.
            string mimeType = System.Web.MimeMapping.GetMimeMapping(resizedPath);

            // Resizing runs only on a cache miss; later requests with the same parameters and an
            // unchanged source reuse the stored file.
            if (!System.IO.File.Exists(resizedPath))
            {
                bool isCrop = crop == 1;
                bool isDeleteOriginal = deleteOriginal == 1;

                Imaging.ResizeImage(fPath, resizedPath, width, height, isDeleteOriginal, isCrop, false, true, false, false, false);
            }

            return File(resizedPath, mimeType, fileName);
        }

        private static string GetCachedFileName(string fPath, int w, int h, int crop, int deleteOriginal)
        {
            // Example: "~/img/a.png" with width 100, height 50 and crop 1 becomes "_img_a_png",
            // then "_img_a_png_100x50_1_0" followed by a yyyyMMddHHmmss stamp and ".jpg".
            string imageName = fPath.Replace(":", "").Replace("~", "").Replace(".", "_").Replace("/", "_").Replace("\\", "");
            return imageName + "_" + w + "x" + h + "_" + crop + "_" + deleteOriginal + System.IO.File.GetLastWriteTime(HostingEnvironment.MapPath(fPath)).ToString("yyyyMMddHHmmss") + ".jpg";
        }

        public ActionResult Download(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return new HttpNotFoundResult();

            if (!path.StartsWith("~/"))
                path = "~/" + path;

            // GetFullPath collapses ".." segments, so the prefix check below compares the real
            // target location rather than the raw request text.
            string fPath = Path.GetFullPath(Server.MapPath(path));

            // only the files under ~/files/downloads
            if (!fPath.StartsWith(Path.GetFullPath(Server.MapPath("~/files/downloads")) + Path.DirectorySeparatorChar) || !System.IO.File.Exists(fPath))
                return new HttpNotFoundResult();

            string fileName = Path.GetFileName(fPath);

            // octet-stream is used when the name is blank or no type is found.
            var mimeType = (!string.IsNullOrWhiteSpace(fileName) ? MimeMapping.GetMimeMapping(fileName) : null) ?? "application/octet-stream";
            var cd = new ContentDisposition { FileName = fileName, Inline = false };
            // An attachment disposition makes browsers save the file rather than display it.
            Response.AppendHeader("Content-Disposition", cd.ToString());
            return File(fPath, mimeType);
        }
    }
}
