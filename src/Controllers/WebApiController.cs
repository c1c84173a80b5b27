/*
 * Serves CMS content over Web API. It fetches remote URLs whose host is on the allow-list, lists
 * events either raw or shaped for a calendar widget, and returns single pages, menus, child-page
 * lists, tag-filtered page lists and newsletter sign-ups. Most actions open a CmsService for the
 * requested language in a using block, await one query and shape the DataResult it returns. List
 * actions materialize the pages and blank each PageContent before returning them. The newsletter
 * action writes through SiteDataEntities directly.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json;
using System.Data.Entity;
using System.IO;
using System.Web;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;
using Norvovex.Cms.Services;
using Norvovex.Cms.Abstraction;
using System.Collections.Generic;

namespace Norvovex.Cms.Controllers
{
    /// <summary>
    /// Every action is HttpGet, including SubscribeNewsletter, which writes to the database.
    /// </summary>
    public class WebApiController : ApiController
    {
        // GetUrl and GetUrlAsJson fetch only from the hosts that app:geturl:hosts lists (separated by |)
        private static bool IsAllowedUrl(string url)
        {
            // A missing setting becomes an empty string, so no host is allowed. Empty segments
            // such as those in "a||b" are dropped.
            var hosts = (ConfigurationManager.AppSettings["app:geturl:hosts"] ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // Only the host is compared, ignoring case, so any scheme or port on a listed host
            // passes. Relative, null or malformed URLs fail TryCreate and are rejected.
            return Uri.TryCreate(url, UriKind.Absolute, out var uri) && hosts.Contains(uri.Host, StringComparer.OrdinalIgnoreCase);
        }

        [HttpGet]
        public async Task<IHttpActionResult> GetUrl(string url)
        {
            // A null or relative url ends here with 403, before any network call.
            if (!IsAllowedUrl(url))
                return StatusCode(HttpStatusCode.Forbidden);
            string result = "";
            try
            {
                using (var client = new HttpClient())
                {
                    // GetStringAsync throws on a non-success status code, so remote errors also
                    // reach the catch below.
                    result = await client.GetStringAsync(url);
                }
                
            }
            catch (Exception ex)
            {
                // Network failures and remote error statuses become 502, with the exception
                // message as the body.
                return Content(HttpStatusCode.BadGateway, ex.Message);
            }
            // The body is returned as a single string value, not parsed.
            return Ok(result);
        }

        [HttpGet]
        public async Task<IHttpActionResult> GetUrlAsJson(string url)
        {
            if (!IsAllowedUrl(url))
                return StatusCode(HttpStatusCode.Forbidden);
            try
            {
                using (var client = new HttpClient())
                {
                    var result = await client.GetStringAsync(url);
                    // Without a target type, DeserializeObject returns a Json.NET token tree.
                    // Invalid JSON throws and is reported as 502, like a network failure.
                    var json = JsonConvert.DeserializeObject(result);
                    return Ok(json);
                }
            }
            catch (Exception ex)
            {
                return Content(HttpStatusCode.BadGateway, ex.Message);
            }
        }

        [HttpGet]
        public async Task<IHttpActionResult> GetEventsAsPage(DateTime? start = null, DateTime? end = null,
            string lang = "", int page = 0, int pageSize = 0, string sort = "", string tags = "")
        {
            using (CmsService dbService = new CmsService(lang))
            {
                // Pages are zero-based: page 2 with pageSize 10 gives skip 20. With the defaults,
                // skip is 0.
                var skip = page * pageSize;
                var events = await dbService.GetEventsAsync(start, end, skip, pageSize, sort, tags);
                // A null result from the service yields an empty 200 response.
                return Ok(events?.Data);
            }
        }

        
        [HttpGet]
        public async Task<IHttpActionResult> GetEvents(DateTime? start = null, DateTime? end = null,
            string lang = "", int page = 0, int pageSize = 0, string sort = "", string tags = "")
        {
            using (CmsService dbService = new CmsService(lang))
            {
                // The name is lowercased with a fixed culture so the result doesn't depend on the
                // server locale. The default "" gives the invariant culture, with English month
                // names, and an unknown name throws CultureNotFoundException.
                var culture = CultureInfo.GetCultureInfo(lang.ToLower(CultureInfo.GetCultureInfo("en-US")));
                var skip = page * pageSize;
                var result = await dbService.GetEventsAsync(start, end, skip, pageSize, sort, tags);
                // Select is lazy, so this projection runs when the response is serialized, not
                // inside this block.
                var events = result?.Data.Select(x =>
                {
                    var dateString = "";
                    // Only dates are compared; times are dropped. A missing start counts as today
                    // and a missing end as tomorrow, so an event with neither falls into the range
                    // branches, not the single-day one.
                    var startDate = (x.EventStartDate ?? DateTime.Today).Date;
                    var endDate = (x.EventEndDate ?? DateTime.Today.AddDays(1)).Date;
                    if (startDate == endDate)
                    {
                        // Single day: two-digit day, full month name, year.
                        dateString += startDate.ToString("dd MMMM yyyy", culture);
                    }
                    else if (startDate.Month == endDate.Month && startDate != endDate && startDate.Year == endDate.Year)
                    {
                        // Same month and year: days come from int Day, so they are not
                        // zero-padded. The 3rd to the 5th gives "3-5" followed by the month and
                        // year in the request culture.
                        dateString += startDate.Day + "-" + endDate.Day + " " + startDate.ToString("MMMM yyyy", culture);
                    }
                    else if (startDate.Year == endDate.Year)
                    {
                        // Same year, different months: both day-month parts, then the start year
                        // once.
                        dateString += startDate.ToString("dd MMMM", culture) + " - " + endDate.ToString("dd MMMM", culture) + " " + startDate.Year;
                    }
                    else
                    {
                        // The range crosses a year, so each end is written in full.
                        dateString += startDate.ToString("dd MMMM yyyy", culture) + " - " + endDate.ToString("dd MMMM yyyy", culture);
                    }
                    // Start and End keep the raw nullable values, not the defaults used for
                    // DateString. AllDay is always false, and ClassName is the first tag or
                    // "event".
                    var fullCalendarEvent = new FullCalendarEvent
                    {
                        Url = x.Url,
                        Id = x.PageId.ToString(),
                        Title = x.Title,
                        AllDay = false,
                        ClassName = x.Tags?.FirstOrDefault() ?? "event",
                        Description = x.ShortDescription,
                        DateString = dateString,
                        Start = x.EventStartDate,
                        End = x.EventEndDate,
                        Urltarget = x.Target,
                        Tags = x.Tags?.JoinAsString(","),
                        Location = x.EventLocation,
                        Photo = x.PageImage
                    };

                    return fullCalendarEvent;
                });

                return Ok(events);
            }
        }

        [HttpGet]
        public async Task<IHttpActionResult> GetPageAsJson(string id, string lang = "tr", bool strip = false, bool pages = false)
        {
            // A blank id returns 404 without touching the database.
            if (string.IsNullOrWhiteSpace(id)) return NotFound();
            using (CmsService dbService = new CmsService(lang))
            {
                var pageResult = await dbService.GetPageAsync(id, pages);
                // A failed lookup falls out of the using block to the 404 below.
                if (pageResult.Success)
                {
                    // strip replaces the HTML with plain text on the returned page itself, before
                    // the whole DataResult is serialized.
                    if(strip) pageResult.Data.PageContent = pageResult.Data.PageContent.HtmlToText();
                    // Json bypasses content negotiation and always answers with JSON.
                    return Json(pageResult);
                }
            }
            return NotFound();
        }

        [HttpGet]
        public async Task<IHttpActionResult> GetPageContent(string id, string lang = "tr", bool strip = false)
        {
            // An alias with the same parameters and the same result as GetPage.
            return await GetPage(id, lang, strip);
        }

        [HttpGet]
        public async Task<IHttpActionResult> GetPage(string id, string lang = "tr", bool strip = false)
        {
            if (string.IsNullOrWhiteSpace(id)) return NotFound();
            using (CmsService dbService = new CmsService(lang))
            {
                // The second argument is false here, unlike GetPageAsJson, which passes its pages
                // flag.
                var pageResult = await dbService.GetPageAsync(id, false);
                if (pageResult.Success)
                {
                    // Only the content string is returned, not the page's other fields.
                    var result = strip ? pageResult.Data.PageContent.HtmlToText() : pageResult.Data.PageContent;
                    return Ok(result);
                }
            }
            return NotFound();
            
        }

        [HttpGet]
        public async Task<IHttpActionResult> GetMenu(string lang, string menuId)
        {
            using (CmsService dbService = new CmsService(lang))
            {
                // menuId is passed through with fixed values for the remaining arguments.
                var menu = await dbService.GetMenuAsync(menuId, null, null, 0);
                return Ok(menu);
            }
        }

        [HttpGet]
        public async Task<IHttpActionResult> GetPages(string lang, string pageName, int skip = 0, int take = 0, string sort = null, bool pagesOnly = false)
        {
            using (CmsService dbService = new CmsService(lang))
            {
                // pageName is resolved like an id. If it names a container rather than a page, its
                // children are listed further down.
                var pageResult = await dbService.GetPageAsync(pageName, false);
                if (pageResult.Success && pageResult.Data != null)
                {
                    var page = pageResult.Data;
                    // A real page is returned whole, with its attached images and files. Anything
                    // else is treated as a parent whose child pages are listed.
                    if (page.IsPage)
                    {

                        //Page Images & Files
                        //---------------------------------------------------------------------------
                        var pageFilesRoot = $"~/files/downloads/PageFiles/{{{page.PageId}}}";
                        // The doubled braces in pageFilesRoot produce literal braces around PageId
                        // in the folder name. MapPath needs HttpContext.Current, so this only
                        // works on a request thread. A missing folder sets PageImages to null, not
                        // to an empty list.
                        var di = new DirectoryInfo(System.Web.HttpContext.Current.Server.MapPath(pageFilesRoot + "/Images"));
                        // Url stays an app-relative "~/" path and is not resolved to an absolute
                        // URL.
                        page.PageImages = di.Exists ? di.GetFiles().ToList().Select(x => new FileInfoViewModel()
                        {
                            Name = x.Name,
                            Url = pageFilesRoot + "/Images/" + x.Name,
                            Size = x.Length,
                            Extension = x.Extension,
                            MimeType = System.Web.MimeMapping.GetMimeMapping(x.Name)
                        }) : null;

                        // The same lookup for the Files subfolder, with the same null-when-missing
                        // rule.
                        di = new DirectoryInfo(System.Web.HttpContext.Current.Server.MapPath(pageFilesRoot + "/Files"));
                        page.PageFiles = di.Exists
                            ? di.GetFiles().ToList().Select(x => new FileInfoViewModel()
                            {
                                Name = x.Name,
                                Url = pageFilesRoot + "/Files/" + x.Name,
                                Size = x.Length,
                                Extension = x.Extension,
                                MimeType = System.Web.MimeMapping.GetMimeMapping(x.Name)
                            })
                            : null;
                        //---------------------------------------------------------------------------

                        return Ok(pageResult);
                    }
                    // This child-page query is synchronous, unlike the other service calls here.
                    var result = dbService.GetPages(page.PageId, skip, take, sort, pagesOnly, false, null);
                    if (result.Success && result.Data != null)
                    {
                        // Materializing first makes the loop below change the same objects that
                        // get serialized, instead of a second enumeration of the source.
                        result.Data = result.Data.ToList();
                        foreach (var p in result.Data)
                        {
                            // List responses carry metadata only; full content is fetched per page
                            // through GetPage.
                            p.PageContent = "";
                        }

                        return Ok(result);
                    }
                }
                // An unknown name, a failed lookup or a failed child query all answer 200 with an
                // empty successful result, never 404.
                return Ok(new DataResult<IEnumerable<PageViewModel>>()
                {
                    Count = 0, PageNo = 0, PageSize = 0,
                    Data = new List<PageViewModel>(), Success = true, StatusCode = 200
                });
            }
        }

        [HttpGet]
        public async Task<IHttpActionResult> GetPagesByTag(string lang, string tags, int skip = 0, int take = 0,
            string sort = null, bool pagesOnly = false)
        {
            // One empty result is shared by every early exit, so clients always receive a
            // successful, empty list.
            var emptyResult = new DataResult<IEnumerable<PageViewModel>>()
            {
                Count = 0,
                PageNo = 0,
                PageSize = 0,
                Data = new List<PageViewModel>(),
                Success = true,
                StatusCode = 200
            };
            if (string.IsNullOrWhiteSpace(tags)) return Ok(emptyResult);

            // Tags are split on commas, trimmed, and blanks are dropped: " a, ,b " becomes
            // ["a","b"].
            var aryTags = tags.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();
            if (!aryTags.Any()) return Ok(emptyResult);

            using (CmsService dbService = new CmsService(lang))
            {
                var result = await dbService.GetPagesByTagAsync(aryTags, skip, take, sort);
                // Service failures are hidden behind the empty result rather than reported.
                if (!result.Success || result.Data == null) return Ok(emptyResult);
                result.Data = result.Data.ToList();
                foreach (var p in result.Data)
                {
                    p.PageContent = "";
                }

                return Ok(result);
            }
        }

        [HttpGet]
        public async Task<IHttpActionResult> SubscribeNewsletter(string fullname, string email)
        {
            // Validation failures still return HTTP 200; the 400 appears only inside the ApiResult
            // body.
            if (string.IsNullOrWhiteSpace(fullname) || string.IsNullOrWhiteSpace(email))
            {
                return Ok(new ApiResult()
                {
                    Success = false,
                    Message = "Fullname or Email cannot be null!",
                    StatusCode = 400
                });
            }

            try
            {
                using (var db = new SiteDataEntities())
                {
                    // The email is compared exactly as Entity Framework translates it, so case
                    // sensitivity depends on the database. An existing address adds nothing and
                    // still reports success.
                    if (!await db.NewsletterSubscribers.AnyAsync(x=>x.Email == email))
                    {
                        db.NewsletterSubscribers.Add(new NewsletterSubscriber()
                        {
                            ID = Guid.NewGuid(),
                            Email = email,
                            FullName = fullname,
                            CreatedOn = DateTime.Now,
                            IpAddress = GetClientIp()
                        });
                        // A failed save is caught below and reported in the body.
                        await db.SaveChangesAsync();
                    }
                    
                }
                return Ok(new ApiResult()
                {
                    Success = true,
                    StatusCode = 200
                });
            }
            catch (Exception ex)
            {
                // Exceptions are also returned with HTTP 200, carrying 500 and the message in the
                // body.
                return Ok(new ApiResult()
                {
                    Success = false,
                    StatusCode = 500,
                    Message = ex.Message
                });
            }


        }

        private string GetClientIp()
        {
            // Outside a request thread HttpContext.Current is null, and the subscriber is saved
            // without an IP address.
            if (HttpContext.Current != null)
            {
                // UserHostAddress is the address of the direct peer; behind a proxy this is the
                // proxy's address.
                return HttpContext.Current.Request.UserHostAddress;
            }
            return null;
        }

        
    }
}
