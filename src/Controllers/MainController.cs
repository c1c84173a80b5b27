/*
 * Serves the public side of a multi-language CMS site: it redirects the site root by language,
 * renders pages by permalink, streams per-page downloads, builds sitemap and robots output, maps
 * legacy URLs to current pages, and handles login and logout. It also has admin-only actions that
 * copy page subtrees between sites or from a remote database. Page data comes through DbService.
 * Each page's files sit in a "{PageId}" folder under ~/files/downloads/PageFiles, and PageContent
 * and DownloadPageFile both build that layout. Page order and nesting live in a comma-separated
 * Sorting path of codes, and the copy actions rewrite that path under a new top-level code.
 * Passwords are verified against the password concatenated with user name and user ID, both at
 * login and in ValidatePassword.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using Norvovex.Cms.Auth;
using Norvovex.Cms.Helpers;
using Norvovex.Cms.Models;
using Norvovex.Cms.Services;

namespace Norvovex.Cms.Controllers
{
    public class MainController : Abstraction.BaseController
    {
        /// <summary>
        /// Handles the site root. A physical default.html is returned as is; otherwise the visitor
        /// is redirected to "/{lang}/default", with lang taken from the configured override, else
        /// from the browser's first Accept-Language entry.
        /// </summary>
        public virtual async Task<ActionResult> Default()
        {
            string defaultFilePath = Server.MapPath("~/default.html");
            if (System.IO.File.Exists(defaultFilePath))
            {
                return File(defaultFilePath, "text/html");
            }

            string[] userLanguages = Request.UserLanguages;

            System.Globalization.CultureInfo ci;
            // Only the first browser language is tried. An unknown tag throws
            // CultureNotFoundException and falls back to the invariant culture, the same result as
            // sending no languages at all.
            if (userLanguages != null && userLanguages.Length > 0)
            {
                try
                {
                    ci = new System.Globalization.CultureInfo(userLanguages[0]);
                }
                catch (System.Globalization.CultureNotFoundException)
                {
                    ci = System.Globalization.CultureInfo.InvariantCulture;
                }
            }
            else
            {
                ci = System.Globalization.CultureInfo.InvariantCulture;
            }

            string lang = System.Configuration.ConfigurationManager.AppSettings["app:default:lang-override"] ?? ci.TwoLetterISOLanguageName;
            // The invariant culture's two-letter name is "iv", so this marks that no usable
            // browser language was found; the configured default language is used then, else "tr".
            if (lang == "iv")
                lang = System.Configuration.ConfigurationManager.AppSettings["app:default:lang"] ?? "tr";
            string redirectUrl = "/" + lang + "/default";

            var hostParts = Request.Url.Host.ToLowerInvariant().Split('.');
            if (hostParts[0] == "www")
            {
                redirectUrl = "//" + string.Join(".", hostParts.Skip(1)) + redirectUrl;
            }

            return await Task.FromResult(Redirect(redirectUrl));
        }


        /// <summary>
        /// Renders the language home page as a single-item result carrying the site-level meta
        /// title and description. An empty language redirects to "/tr", and "/xx" without a
        /// trailing slash redirects to "/xx/".
        /// </summary>
        public virtual async Task<ActionResult> Index(string lang)
        {

            if (string.IsNullOrWhiteSpace(lang))
                return Redirect("/tr");


            ViewBag.Lang = lang;
            if (Request.Path == ("/" + lang))
                return Redirect("/" + lang + "/");
            var page = new Models.ViewModels.PageViewModel
            {
                Title = DbService.CurrentSite.Meta_Title,
                ShortDescription = DbService.CurrentSite.Meta_Description,
                PageImage = "",
                CreatedOn = DateTime.Now,
                ModifiedOn = DateTime.Now,
            };

            var model = new Abstraction.DataResult<Models.ViewModels.PageViewModel>
            {
                Success = true,
                Data = page,
                StatusCode = 200,
                PageSize = 0,
                Count = 1,
                PageNo = 1
            };


            return await Task.FromResult(View(MainViewsPath + "/Index-" + Lang + ".cshtml", model));
        }


        public virtual async Task<ActionResult> PageContent(string lang, string permalink, string ext)
        {

            ViewBag.Lang = lang;
            ViewBag.PageName = permalink;
            ViewBag.PageId = Guid.Empty;

            // A non-empty ext means the permalink came with an extension. It is permanently
            // redirected to the extensionless form, and the query string is kept.
            if (!string.IsNullOrWhiteSpace(ext))
            {
                string qs = Request.QueryString.ToString();
                string queryString = !string.IsNullOrWhiteSpace(qs) ? "?" + qs : "";
                return RedirectPermanent("/" + lang + "/" + permalink + queryString);
            }

            // The StatusCode of the service result decides the branches below: 404, 403, any other
            // failure, then 303, static page, and normal rendering.
            Abstraction.DataResult<Models.ViewModels.PageViewModel> apiResultDataResult = await DbService.GetPageContentAsync(permalink, DisplayTemplatesPath, ControllerContext, ViewBag);

            if (!apiResultDataResult.Success)
            {
                if (apiResultDataResult.StatusCode == 404)
                {
                    // On 404, a physical file at the request path is served instead. Its MIME type
                    // comes from the extension, or is application/octet-stream when there is none;
                    // only when no such file exists is 404 returned.
                    if (System.IO.File.Exists(Request.PhysicalPath))
                    {
                        var e = Path.GetExtension(Request.PhysicalPath);
                        var mimeType = !string.IsNullOrWhiteSpace(e) ? System.Web.MimeMapping.GetMimeMapping(e) : "application/octet-stream";
                        return File(Request.PhysicalPath, mimeType);
                    }
                    return HttpNotFound();

                }

                if (apiResultDataResult.StatusCode == 403)
                    return new HttpUnauthorizedResult();

                // Other failures still render the page view, so Data is replaced by an empty model
                // to give the view a non-null page.
                if (apiResultDataResult.Data == null)
                    apiResultDataResult.Data = new Models.ViewModels.PageViewModel { Title = "", PageContent = "" };
                return View(MainViewsPath + "/PageContent.cshtml", apiResultDataResult);
            }


            // 303 sends the visitor to Data.FileName under the same language folder.
            if (apiResultDataResult.StatusCode == 303)
            {
                return Redirect("/" + lang + "/" + apiResultDataResult.Data.FileName);
            }

            var data = apiResultDataResult.Data;

            // A StaticPage value turns the page into a redirect to that URL instead of rendering
            // it.
            if (!string.IsNullOrWhiteSpace(data.StaticPage))
            {
                return Redirect(data.StaticPage);
            }

            ViewBag.Title = data.Title;
            ViewBag.Description = data.ShortDescription;
            ViewBag.PageTags = data.Tags != null ? string.Join(", ", data.Tags) : "";
            ViewBag.PageImage = !string.IsNullOrWhiteSpace(data.PageImage) ? Url.Content(data.PageImage) : "";
            ViewBag.PageId = data.PageId;


            // The tripled braces in the interpolated string emit literal braces, so the root is
            // "~/files/downloads/PageFiles/{<PageId>}", the same folder shape DownloadPageFile
            // builds.
            ViewBag.PageFilesRoot = $"~/files/downloads/PageFiles/{{{data.PageId}}}";
            DirectoryInfo di = new DirectoryInfo(Server.MapPath(string.Format("{0}/Images", (string)ViewBag.PageFilesRoot)));
            // Images and Files are null, not empty lists, when the folder is missing, so views
            // must test for null.
            data.Images = di.Exists ? di.GetFiles().ToList() : null;
            di = new DirectoryInfo(Server.MapPath(string.Format("{0}/Files", (string)ViewBag.PageFilesRoot)));
            data.Files = di.Exists ? di.GetFiles().ToList() : null;


            // Xdata is read dynamically. customView is honoured only when it maps to an existing
            // file; otherwise the standard PageContent view is used.
            string customView = (data.Xdata != null && data.Xdata.customView != null) ? data.Xdata.customView.ToString() : null;

            if (!string.IsNullOrWhiteSpace(customView) && !System.IO.File.Exists(Server.MapPath(customView)))
            {
                customView = null;
            }

            string viewName = customView ?? MainViewsPath + "/PageContent.cshtml";

            return View(viewName, apiResultDataResult);
        }

        public virtual async Task<ActionResult> Error()
        {
            return await Task.FromResult(View());
        }

        /// <summary>
        /// Resolves a path against the current request URL. For a sitemap path like "en/about"
        /// requested through /sitemap.xml, this gives an absolute URL on the same scheme, host and
        /// port.
        /// </summary>
        private string ToAbsoluteUrl(string contentPath)
        {
            var atUri = new Uri(Request.Url, Url.Content(contentPath));
            return atUri.AbsoluteUri;
        }



        [HttpGet]
        [Route("~/sitemap.xml")]
        public async virtual Task<ActionResult> SiteMap()
        {
            // The cache key embeds the latest ModifiedOn of active pages, to the second. Any edit
            // to an active page therefore produces a new key and a rebuilt list, while unchanged
            // data reuses the cached one.
            var lastModified = await DbService.GetActivePages(x => x.IsActive == 1).MaxAsync(x => x.ModifiedOn);
            var cacheKey = string.Format("sitemap-{0:yyyyMMddHHmmss}.xml", lastModified);

            var siteMapNodes = InMemoryCache.Get(cacheKey, () =>
            {

                var lst = new List<SimpleSiteMap.SitemapNode>();
                // Ordering by site folder, then Sorting, groups the URLs per language in menu
                // order.
                var pages = DbService.GetAllPages(x => x.IsActive == 1).OrderBy(x => x.Site.SiteFolderName).ThenBy(x => x.Sorting);

                string searchFolder = Server.MapPath("~/files/downloads/pagefiles");

                foreach (var p in pages)
                {
                    string langFolder = p.Site.SiteFolderName.ToLowerInvariant();
                    // StaticPage, when set, replaces FileName as the URL. Absolute URLs and "#"
                    // placeholders are skipped because they do not address a page path on this
                    // host.
                    string url = string.IsNullOrWhiteSpace(p.StaticPage) ? p.FileName : p.StaticPage;

                    if (url.Contains("://") || url == "#") //exclude static pages
                        continue;

                    // Example: FileName "about" in site folder "EN" becomes "en/about". Strings
                    // that fail the well-formed check are skipped, so the Uri constructor below
                    // never sees them.
                    url = url.StartsWith("/") ? url : "/" + url;
                    url = langFolder + url;
                    if (!Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute))
                        continue;

                    // Every entry gets daily frequency and priority 0.5, with the page's
                    // ModifiedOn as its last-modified time.
                    var node = new SimpleSiteMap.SitemapNode(new Uri(ToAbsoluteUrl(url)), p.ModifiedOn, SimpleSiteMap.SitemapFrequency.Daily, 0.5, true);
                    lst.Add(node);
                }
                return lst;
            });

            var sitemapService = new SimpleSiteMap.SitemapService();
            var xml = sitemapService.ConvertToXmlSitemap(siteMapNodes);

            return Content(xml, "application/xml");
        }

        [HttpGet]
        [Route("~/robots.txt")]
        public async Task<ActionResult> RobotsTxt()
        {
            // A robots.txt on disk takes precedence. Otherwise the generated policy blocks a fixed
            // list of crawlers, asks all others for a 10-second crawl delay, and points to
            // /sitemap.xml on the request's scheme and host, with no port.
            string f = Server.MapPath("~/robots.txt");
            if (System.IO.File.Exists(f))
            {
                return File(f, "text/plain");
            }

            var sb = new System.Text.StringBuilder();

            sb.AppendLine("User-Agent: SemrushBot");
            sb.AppendLine("Disallow: /");
            sb.AppendLine("User-Agent: YandexCalendar");
            sb.AppendLine("Disallow: /");
            sb.AppendLine("User-Agent: YandexScreenshotBot");
            sb.AppendLine("Disallow: /");
            sb.AppendLine("User-Agent: YandexVideoParser");
            sb.AppendLine("Disallow: /");
            sb.AppendLine("User-Agent: YandexMobileBot");
            sb.AppendLine("Disallow: /");

            sb.AppendLine("User-agent: *");
            sb.AppendLine("Crawl-delay: 10");
            sb.AppendLine("Sitemap: " + Request.Url.Scheme + "://" + Request.Url.Host + "/sitemap.xml");

            return await Task.FromResult(new ContentResult
            {
                Content = sb.ToString(),
                ContentType = "text/plain",
                ContentEncoding = System.Text.Encoding.UTF8
            });
        }

        /// <summary>
        /// Streams a file from a page's Files folder as an attachment. pageId must be the page GUID
        /// as 32 hex characters without hyphens; it is split 8-4-4-4-12 and parsed, and any parse
        /// failure returns 404.
        /// </summary>
        public virtual async Task<ActionResult> DownloadPageFile(string pageId, string file)
        {
            if (string.IsNullOrWhiteSpace(pageId) || string.IsNullOrWhiteSpace(file) || pageId.Trim().Length != 32)
                return HttpNotFound();

            string path = "/files/downloads/PageFiles/";

            try
            {
                Guid g = new Guid(pageId.Substring(0, 8) + "-" + pageId.Substring(8, 4) + "-" + pageId.Substring(12, 4) + "-" + pageId.Substring(16, 4) + "-" + pageId.Substring(20, 12));
                path += "{" + g.ToString() + "}/Files/" + file;
            }
            catch
            {
                return HttpNotFound();
            }


            if (string.IsNullOrWhiteSpace(path))
                return new HttpNotFoundResult();

            if (!path.StartsWith("~/"))
                path = "~/" + path;

            string pPath = System.IO.Path.GetFullPath(Server.MapPath(path));
            // filesFolder is the same path with the file name cut off, i.e. the page's Files
            // directory with a trailing separator. Requiring the resolved file to start with it
            // means a name such as "../x", which resolves outside that directory, gets 404.
            string filesFolder = System.IO.Path.GetFullPath(Server.MapPath(path.Remove(path.Length - file.Length))).TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;

            if (!pPath.StartsWith(filesFolder) || !System.IO.File.Exists(pPath))
                return new HttpNotFoundResult();

            string fileName = System.IO.Path.GetFileName(pPath);
            // The MIME type comes from the file name's extension.
            string contentType = !string.IsNullOrWhiteSpace(fileName) ? System.Web.MimeMapping.GetMimeMapping(fileName) : null;

            if (contentType == null)
            {
                contentType = "application/octet-stream";
            }

            // Inline = false makes the header an attachment, so browsers download the file under
            // its own name.
            var cd = new System.Net.Mime.ContentDisposition
            {
                FileName = fileName,
                Inline = false
            };


            Response.AppendHeader("Content-Disposition", cd.ToString());

            return await Task.FromResult(File(pPath, contentType));
        }


        /// <summary>
        /// Admin-only copy of a page subtree between two sites in the same database, returned as
        /// JSON with the count of added pages. Missing menus are copied first with their IDs. Then
        /// each source page whose Sorting starts with the sorting argument is added again under a
        /// new top-level code, with a new ID, default security rows and its menu link.
        /// </summary>
        [HttpGet]
        [Route("~/ccfas")]
        [AuthorizeUser("10000000-0000-0000-0000-000000000000", "20000000-0000-0000-0000-000000000000")]

        public async Task<ActionResult> CopyContentFromAnotherSite(Guid sourceSiteId, Guid destSiteId, string sorting)
        {
            // Template permission rows: GroupID Guid.Empty gets read only, the second group gets
            // every right, and the third gets read only. PageSecurityID and PageID are
            // placeholders filled per copied page.
            var securityDefinitions = new List<Models.PageSecurty> {
                new Models.PageSecurty
                {
                    PageSecurityID = Guid.Empty,
                    GroupID = Guid.Empty,
                    Reads = 1,
                    Writes = 0,
                    Deletes = 0,
                    Modify = 0,
                    Administrator = 0,
                    Deny = 0,
                    PageID =Guid.Empty
                },
                new Models.PageSecurty
                {
                    PageSecurityID = Guid.Empty,
                    GroupID =new Guid("20000000-0000-0000-0000-000000000000"),
                    Reads = 1,
                    Writes = 1,
                    Deletes = 1,
                    Modify = 1,
                    Administrator = 1,
                    Deny = 0,
                    PageID = Guid.Empty
                },
                new Models.PageSecurty
                {
                    PageSecurityID = Guid.Empty,
                    GroupID = new Guid("30000000-0000-0000-0000-000000000000"),
                    Reads = 1,
                    Writes = 0,
                    Deletes = 0,
                    Modify = 0,
                    Administrator = 0,
                    Deny = 0,
                    PageID =Guid.Empty
                }
            };


            int addedPages = 0;


            using (var db = new Models.SiteDataEntities())
            {
                // The highest four-character top-level code in the destination plus one becomes
                // the root of every copied page; zero-padded string order equals numeric order.
                // Example: codes "0003" and "0012" give "0013", and no codes gives "0999" + 1 =
                // "1000". A non-numeric four-character code makes int.Parse throw.
                string destLastSorting = (await db.Pages.Where(x => x.SiteID == destSiteId && x.Sorting.Length == 4).Select(x => x.Sorting).OrderBy(x => x).ToListAsync()).LastOrDefault() ?? "0999";
                int s = int.Parse(destLastSorting) + 1;
                string newBaseSorting = s.ToString().PadLeft(4, '0');

                var sourceMenus = await db.Menus.Where(x => x.SiteID == sourceSiteId).ToListAsync();
                var destMenus = await db.Menus.Where(x => x.SiteID == destSiteId).ToListAsync();
                // Menus are matched by MenuID, so menus already in the destination are not
                // duplicated, and copied menus keep their IDs.
                foreach (var m in sourceMenus.Where(x => !destMenus.Any(y => y.MenuID == x.MenuID)))
                {
                    db.Menus.Add(new Menu
                    {
                         MenuID = m.MenuID,

                          MenuName = m.MenuName,

                          Description = m.Description,
                         SiteID = destSiteId,
                          TemplatePath = m.TemplatePath
                    });
                }
                // Menus are saved before any page is read; a failure returns a JSON error and no
                // pages are copied.
                try
                {
                    await db.SaveChangesAsync();
                }
                catch (Exception ex)
                {
                    return Json(new { Status = false, Info = ex.Message }, JsonRequestBehavior.AllowGet);
                }

                var sourcePages = db.Pages.Where(x => x.SiteID == sourceSiteId);

                // The number of comma-separated segments in sorting is how many leading segments
                // of each page path the new root replaces.
                var sourceBaseSorting = (sorting ?? "").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();

                if (!string.IsNullOrWhiteSpace(sorting))
                    sourcePages = sourcePages.Where(x => x.Sorting.StartsWith(sorting));

                // AsNoTracking lets these loaded entities be added again as new rows once their
                // keys are changed.
                var pages = await sourcePages.OrderBy(x => x.Sorting).AsNoTracking().ToListAsync();

                foreach (var sourcePage in pages)
                {
                    string[] pageSorting = sourcePage.Sorting.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    List<string> lstNewSorting = new List<string> { newBaseSorting };

                    // Example: sorting "0005", page "0005,0002,0007" and new root "0013" give
                    // "0013,0002,0007"; the page "0005" itself becomes "0013".
                    for (int i = sourceBaseSorting.Count; i < pageSorting.Length; i++)
                    {
                        lstNewSorting.Add(pageSorting[i]);
                    }

                    var originalId = sourcePage.PageID;
                    sourcePage.PageID = Guid.NewGuid();
                    sourcePage.Sorting = lstNewSorting.JoinAsString(",");
                    sourcePage.SiteID = destSiteId;

                    // Each page and its rows are saved separately, so a failure midway leaves the
                    // earlier copies in place.
                    db.Pages.Add(sourcePage);
                    await db.SaveChangesAsync();



                    var newSecurityDefinitions = securityDefinitions.Select(x => new Models.PageSecurty
                    {
                        PageSecurityID = Guid.NewGuid(),
                        PageID = sourcePage.PageID,
                        GroupID = x.GroupID,
                        Reads = x.Reads,
                        Writes = x.Writes,
                        Deletes = x.Deletes,
                        Modify = x.Modify,
                        Deny = 0,
                        Administrator = x.Administrator
                    }).ToList();

                    db.PageSecurties.AddRange(newSecurityDefinitions);
                    await db.SaveChangesAsync();


                    // The menu link is found by the original page ID, and the copy is linked to
                    // the same MenuID.
                    var menuItem = await db.MenuItems.AsNoTracking().FirstOrDefaultAsync(x => x.PageID == originalId);



                    if (menuItem != null && !db.MenuItems.Any(x => x.PageID == sourcePage.PageID))
                    {
                        db.MenuItems.Add(new MenuItem
                        {
                            MenuID = menuItem.MenuID,
                            PageID = sourcePage.PageID,
                            RecordID = Guid.NewGuid()
                        });
                        await db.SaveChangesAsync();

                    }
                    addedPages++;
                }
            }
            return Json(new { Status = true, Info = "Mission accomplished", Content = addedPages }, JsonRequestBehavior.AllowGet);
        }



        /// <summary>
        /// Admin-only copy of a page subtree from a remote database, reached with the supplied
        /// server and credentials, into a local site. It uses the same re-rooting, security rows
        /// and JSON result as the same-database copy, but menu links are matched by menu name.
        /// </summary>
        [AuthorizeUser("10000000-0000-0000-0000-000000000000", "20000000-0000-0000-0000-000000000000")]
        public async Task<ActionResult> CopyContentFromAnotherSite(string server, string database, string user, string pass, string siteName, string sorting, string targetSiteName = null)
        {
            var securityDefinitions = new List<Models.PageSecurty> {
                new Models.PageSecurty
                {
                    PageSecurityID = Guid.Empty,
                    GroupID = Guid.Empty,
                    Reads = 1,
                    Writes = 0,
                    Deletes = 0,
                    Modify = 0,
                    Administrator = 0,
                    Deny = 0,
                    PageID =Guid.Empty
                },
                new Models.PageSecurty
                {
                    PageSecurityID = Guid.Empty,
                    GroupID =new Guid("20000000-0000-0000-0000-000000000000"),
                    Reads = 1,
                    Writes = 1,
                    Deletes = 1,
                    Modify = 1,
                    Administrator = 1,
                    Deny = 0,
                    PageID = Guid.Empty
                },
                new Models.PageSecurty
                {
                    PageSecurityID = Guid.Empty,
                    GroupID = new Guid("30000000-0000-0000-0000-000000000000"),
                    Reads = 1,
                    Writes = 0,
                    Deletes = 0,
                    Modify = 0,
                    Administrator = 0,
                    Deny = 0,
                    PageID =Guid.Empty
                }
            };


            int addedPages = 0;

            // The remote connection string is built from request arguments, and null arguments
            // become empty strings.
            var remoteConnection = new System.Data.SqlClient.SqlConnectionStringBuilder
            {
                DataSource = server ?? "",
                InitialCatalog = database ?? "",
                UserID = user ?? "",
                Password = pass ?? "",
                MultipleActiveResultSets = true,
                ApplicationName = "EntityFramework"
            };

            using (var dbRemote = new RemoteSiteDataEntities(remoteConnection.ConnectionString))
            using (var dbLocal = new SiteDataEntities())
            {
                // siteName is upper-cased and always selects the remote site. targetSiteName, when
                // given, selects the local site exactly as passed.
                siteName = (siteName ?? "").ToUpperInvariant();
                var siteId = dbLocal.Sites.FirstOrDefault(x => x.SiteFolderName == (targetSiteName ?? siteName))?.SiteID;

                if (!siteId.HasValue)
                    return Json(new { Status = false, Info = "Site not found" }, JsonRequestBehavior.AllowGet);

                var remoteBaseSorting = (sorting ?? "").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();

                string lastSorting = (await dbLocal.Pages.Where(x => x.SiteID == siteId && x.Sorting.Length == 4).Select(x => x.Sorting).OrderBy(x => x).ToListAsync()).LastOrDefault() ?? "0999";
                int s = int.Parse(lastSorting) + 1;
                string newBaseSorting = s.ToString().PadLeft(4, '0');

                // A missing local or remote site ends the action with a JSON failure before
                // anything is written.
                var remoteSiteId = await dbRemote.Database.SqlQuery<Guid?>("SELECT SiteId FROM Sites WHERE SiteFolderName = @p0", siteName).FirstOrDefaultAsync();


                if (!remoteSiteId.HasValue)
                    return Json(new { Status = false, Info = "Remote site not found" }, JsonRequestBehavior.AllowGet);



                // Local menus are loaded for every site, while remote menus are loaded only for
                // the remote site.
                var localMenus = await dbLocal.Menus.ToListAsync();
                var remoteMenus = await dbRemote.Database.SqlQuery<Models.Menu>($"SELECT * FROM Menus WHERE SiteID = '{remoteSiteId}'").ToListAsync();

                // Remote pages whose Sorting starts with the sorting argument are copied in
                // Sorting order; an empty argument selects all pages of the remote site.
                foreach (var remotePage in await dbRemote.Database.SqlQuery<Models.Page>($"SELECT * FROM Pages WHERE Sorting LIKE @p0 + '%' AND SiteId = '{remoteSiteId}' ORDER BY Sorting", sorting ?? "").ToListAsync())
                {
                    string[] pageSorting = remotePage.Sorting.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    List<string> lstNewSorting = new List<string> { newBaseSorting };
                    for (int i = remoteBaseSorting.Count; i < pageSorting.Length; i++)
                    {
                        lstNewSorting.Add(pageSorting[i]);
                    }

                    var originalId = remotePage.PageID;

                    remotePage.PageID = Guid.NewGuid();
                    remotePage.Sorting = lstNewSorting.JoinAsString(",");
                    remotePage.SiteID = siteId.Value;

                    dbLocal.Pages.Add(remotePage);
                    await dbLocal.SaveChangesAsync();

                    var newSecurityDefinitions = securityDefinitions.Select(x => new Models.PageSecurty
                    {
                        PageSecurityID = Guid.NewGuid(),
                        PageID = remotePage.PageID,
                        GroupID = x.GroupID,
                        Reads = x.Reads,
                        Writes = x.Writes,
                        Deletes = x.Deletes,
                        Modify = x.Modify,
                        Deny = 0,
                        Administrator = x.Administrator
                    }).ToList();

                    dbLocal.PageSecurties.AddRange(newSecurityDefinitions);
                    await dbLocal.SaveChangesAsync();

                    var remoteMenuItem = await dbRemote.Database.SqlQuery<Models.MenuItem>($"SELECT * FROM MenuItems WHERE PageID = '{originalId}'").ToListAsync();

                    var menuItem = remoteMenuItem.FirstOrDefault();
                    if (menuItem != null)
                    {
                        // The link is mapped by name: remote MenuID to MenuName, then the first
                        // local menu with that name, from any local site. A page whose menu has no
                        // local namesake gets no menu item.
                        string remoteMenuName = remoteMenus.FirstOrDefault(x => x.MenuID == menuItem.MenuID)?.MenuName;
                        string localMenuId = localMenus.FirstOrDefault(x => x.MenuName == remoteMenuName)?.MenuID;

                        if (localMenuId != null)
                        {
                            dbLocal.MenuItems.Add(new Models.MenuItem
                            {
                                RecordID = Guid.NewGuid(),
                                PageID = remotePage.PageID,
                                MenuID = localMenuId
                            });
                            await dbLocal.SaveChangesAsync();
                        }
                    }

                    addedPages++;
                }

            }
            return Json(new { Status = true, Info = "Mission accomplished", Content = addedPages }, JsonRequestBehavior.AllowGet);
        }



        /// <summary>
        /// Permanently redirects a legacy URL to the page that lists it in OldUrl. Unmatched or
        /// missing URLs go to "~/tr/".
        /// </summary>
        public virtual async Task<ActionResult> OldUrlRedirect()
        {

            var url = Request.Url;

            if (url == null)
                return RedirectPermanent("~/tr/");

            string root = url.Scheme + "://" + url.Host;
            if (!url.IsDefaultPort)
                root += $":{url.Port}";

            // The database filter is only a substring match. The loop then requires one
            // comma-separated entry to equal PathAndQuery exactly, after this site's scheme, host
            // and port are removed from it.
            var pages = DbService.GetAllPages(x => x.OldUrl.Contains(url.PathAndQuery));

            Page page = null;
            foreach (var p in pages)
            {
                if (p.OldUrl.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).Any(x =>
                x.Replace(root, "").Trim() == url.PathAndQuery))
                {
                    page = p;
                    break;
                }
            }




            if (page == null)
                return RedirectPermanent("~/tr/");

            string lang = (page.Site.SiteFolderName ?? "tr").ToLowerInvariant();

            // The target is the page's language folder plus FileName, with the original query
            // string appended.
            string pageUrl = page.FileName;
            if (!string.IsNullOrWhiteSpace(url.Query))
                pageUrl += url.Query;
            string redirectUrl = "~/" + lang + "/" + pageUrl;

            return await Task.FromResult(RedirectPermanent(redirectUrl));

        }



        [HttpGet]
        [Route("~/get-tags")]

        public async Task<ActionResult> GetTagsAsync()
        {
            var tags = await DbService.GetPageTagsAsync();
            // The tags are joined into one comma-separated string and returned as a single JSON
            // string value.
            return Json(string.Join(",", tags), JsonRequestBehavior.AllowGet);
        }


        [HttpGet]
        [Route("~/hpwd")]

        public string HashPassword(string password, string username, string userId)
        {
            // Returns the hash SigninManager computes from password, user name and user ID.
            return SigninManager.HashPassword(password, username, userId);
        }

        [HttpGet]
        [Route("~/vp")]
        public string ValidatePassword(string password, string hashedPassword, string username, Guid userId)
        {


            // The verified input is the password followed by the user name and user ID, the same
            // composition GetUserLoginAsync checks. The result is "1" or "0".
            return SecurePasswordHasher.Verify(password + username + userId, hashedPassword) ? "1" : "0";


        }


        /// <summary>
        /// Returns an AppUser for an active user (Status 1) whose password verifies, else null. The
        /// role is Administrator when the user's group is one of the two listed groups, otherwise
        /// User.
        /// </summary>
        public async Task<AppUser> GetUserLoginAsync(LoginViewModel model)
        {
            User cmsUser = await DbService.Db.Users.FirstOrDefaultAsync(x => x.UserName == model.Username && x.Status == 1);
            if (cmsUser == null)
                return null;




            if (!SecurePasswordHasher.Verify(model.Password + cmsUser.UserName + cmsUser.UserID, cmsUser.UserPassword))
                return null;


            var adminGroups = new Guid[] { new Guid("10000000-0000-0000-0000-000000000000"), new Guid("20000000-0000-0000-0000-000000000000") };

            List<string> roles = new List<string>();

            if (adminGroups.Contains(cmsUser.GroupID))
            {
                roles.Add("Administrator");
            }
            else
            {
                roles.Add("User");
            }

            AppUser appUser = new AppUser
            {
                Email = cmsUser.Email,
                GivenName = cmsUser.NameSurname,
                Id = cmsUser.UserID.ToString(),
                Name = cmsUser.UserName,
                Roles = roles
            };

            return appUser;
        }

        public virtual async Task<ActionResult> Logout()
        {
            await Task.FromResult(0);
            // Signs the identity out, then redirects to the login page under ViewBag.Lang.
            SigninManager.IdentitySignout();
            return Redirect(string.Format("/{0}/login", ViewBag.Lang));
        }

        public virtual async Task<ActionResult> Login(string returnUrl)
        {
            await Task.FromResult(0);
            var model = new LoginViewModel
            {
                ReturnUrl = returnUrl
            };
            return View(model);
        }

        [HttpPost]
        public virtual async Task<ActionResult> Login(LoginViewModel model)
        {
            if (model == null || !ModelState.IsValid)
                return View(model);



            AppUser appUser = await GetUserLoginAsync(model);
            // The error is added before the null check. It only reaches the user when the form is
            // rendered again, because a successful login redirects.
            ModelState.AddModelError("Login", "Invalid login credentials");
            if (appUser == null)
                return View(model);

            SigninManager.IdentitySignin(appUser, model.IsPersistent);

            // The user stored through DbService gets this fixed one-group list as both GroupId and
            // Groups.
            List<Guid> userGroups = new List<Guid> { new Guid("30000000-0000-0000-0000-000000000000") };

            DbService.SetUser(new Models.ViewModels.AuthenticatedUser
            {
                Id = new Guid(appUser.Id),
                NameSurname = appUser.GivenName,
                Email = appUser.Email,
                UserName = appUser.Name,
                GroupId = userGroups.First(),
                Groups = userGroups
            }, model.IsPersistent);


            // Only a local ReturnUrl is followed; a missing or external one redirects to the
            // language root.
            return Redirect(!Url.IsLocalUrl(model.ReturnUrl) ? string.Format("/{0}", ViewBag.Lang) : model.ReturnUrl);




        }

    }
}
