using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using Newtonsoft.Json;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;

namespace Norvovex.Cms.Services
{
    /// <summary>
    /// Per-language CMS access that owns its SiteDataEntities and disposes it with the service.
    /// </summary>
    public class CmsService : IDisposable
    {
        public const string UserCookieName = "cms-user";

        /// <summary>
        /// The language comes from the argument, then the route's "lang" value, then the
        /// app:default:lang setting, and finally "tr". If no site matches the folder, SiteId is
        /// Guid.Empty and site-filtered queries look for that.
        /// </summary>
        public CmsService(string lang)
        {
            if (string.IsNullOrWhiteSpace(lang))
                lang = HttpContext.Current?.Request.RequestContext.RouteData.Values["lang"] as string;
            if (string.IsNullOrWhiteSpace(lang))
                lang = ConfigurationManager.AppSettings["app:default:lang"] ?? "tr";
            Lang = lang.ToLowerInvariant();
            Db = new SiteDataEntities();
            var folder = Lang.ToUpperInvariant();
            CurrentSite = Db.Sites.FirstOrDefault(x => x.SiteFolderName == folder);
            SiteId = CurrentSite?.SiteID ?? Guid.Empty;
        }

        public string Lang { get; }

        public Guid SiteId { get; }

        public Site CurrentSite { get; }

        public SiteDataEntities Db { get; }

        // the signed-in user that SetUser stored, or null
        public static AuthenticatedUser GetUser()
        {
            // A missing cookie, an undecryptable or expired ticket, or bad JSON all give null
            // rather than an error.
            var cookie = HttpContext.Current?.Request.Cookies[UserCookieName];
            if (string.IsNullOrEmpty(cookie?.Value))
                return null;
            try
            {
                var ticket = FormsAuthentication.Decrypt(cookie.Value);
                return ticket == null || ticket.Expired ? null : JsonConvert.DeserializeObject<AuthenticatedUser>(ticket.UserData);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void SetUser(AuthenticatedUser user, bool persistent)
        {
            // The whole user is serialised into UserData, so GetUser returns exactly what was
            // stored; the ticket lasts FormsAuthentication.Timeout from now.
            var ticket = new FormsAuthenticationTicket(1, user.UserName, DateTime.Now, DateTime.Now.Add(FormsAuthentication.Timeout), persistent, JsonConvert.SerializeObject(user));
            var cookie = new HttpCookie(UserCookieName, FormsAuthentication.Encrypt(ticket)) { HttpOnly = true };
            // Only a persistent login gets Expires; otherwise the cookie ends with the browser
            // session.
            if (persistent)
                cookie.Expires = ticket.Expiration;
            HttpContext.Current.Response.Cookies.Set(cookie);
            // Also set on the request, so GetUser sees the new user within this same request.
            HttpContext.Current.Request.Cookies.Set(cookie);
        }

        public IQueryable<Page> GetAllPages(Expression<Func<Page, bool>> predicate)
        {
            return predicate == null ? Db.Pages : Db.Pages.Where(predicate);
        }

        // active and inside their publish dates
        public IQueryable<Page> GetActivePages(Expression<Func<Page, bool>> predicate)
        {
            var now = DateTime.Now;
            // A null publish date means no limit on that side; IsActive must be exactly 1.
            return GetAllPages(predicate).Where(x => x.IsActive == 1 && (x.PublishStartDate == null || x.PublishStartDate <= now) && (x.PublishEndDate == null || x.PublishEndDate >= now));
        }

        public async Task<DataResult<PageViewModel>> GetPageContentAsync(string permalink, string displayTemplatesPath, ControllerContext controllerContext, dynamic viewBag)
        {
            var page = await Db.Pages.FirstOrDefaultAsync(x => x.SiteID == SiteId && x.FileName == permalink);
            var result = Read(page);
            // Errors and plain pages return here, so only categories reach the default-page or
            // listing steps; Success means page is not null.
            if (!result.Success || page.IsPage)
                return result;

            var defaultPage = GetChildPages(page, false).FirstOrDefault(x => x.IsCategoryDefaultPage == true);
            // 303 tells the caller to redirect to the category's default page instead of listing
            // the category.
            if (defaultPage != null)
                return new DataResult<PageViewModel> { Success = true, StatusCode = 303, Data = new PageViewModel(defaultPage) };

            // A missing or invalid "page" value parses as 0 and is treated as page 1; page 3 with
            // size 10 skips 20.
            int.TryParse(controllerContext?.HttpContext.Request.QueryString["page"], out var pageNo);
            var size = result.Data.CategoryPageSize;
            var pages = GetPages(page.PageID, Math.Max(pageNo - 1, 0) * size, size, result.Data.CategorySortOrder, false, false, null);
            result.Data.Pages = pages.Data;
            result.Count = pages.Count;
            result.PageSize = pages.PageSize;
            result.PageNo = pages.PageNo;
            return result;
        }

        public async Task<DataResult<PageViewModel>> GetPageAsync(Guid id, bool pages, int skip, int take, string sort)
        {
            var result = Read(await Db.Pages.FirstOrDefaultAsync(x => x.SiteID == SiteId && x.PageID == id));
            if (result.Success && pages)
                result.Data.Pages = GetPages(id, skip, take, sort ?? result.Data.CategorySortOrder, false, false, null).Data;
            return result;
        }

        public async Task<DataResult<PageViewModel>> GetPageAsync(string id, bool pages)
        {
            // A Guid string is looked up by id, anything else as a permalink on this site; an
            // unknown permalink is looked up as Guid.Empty.
            if (Guid.TryParse(id, out var guid))
                return await GetPageAsync(guid, pages, 0, 0, null);
            var page = await Db.Pages.FirstOrDefaultAsync(x => x.SiteID == SiteId && x.FileName == id);
            return await GetPageAsync(page?.PageID ?? Guid.Empty, pages, 0, 0, null);
        }

        // the category's pages, one level down (every level with allLevels)
        public DataResult<IEnumerable<PageViewModel>> GetPages(Guid parentId, int skip, int take, string sort, bool pagesOnly, bool allLevels, Expression<Func<Page, bool>> predicate)
        {
            // Find ignores site and active state for the parent itself, so only the children are
            // filtered; an unknown parent gives an empty query instead of failing.
            var parent = Db.Pages.Find(parentId);
            var query = parent == null ? GetActivePages(x => false) : GetChildPages(parent, allLevels);
            if (pagesOnly)
                query = query.Where(x => x.IsPage);
            if (predicate != null)
                query = query.Where(predicate);
            return ToViewModels(query.Include(x => x.MenuItems).ToDataSourceResult(skip, take, string.IsNullOrWhiteSpace(sort) ? "Sorting ASC" : sort));
        }

        public async Task<DataResult<IEnumerable<PageViewModel>>> GetPagesByTagAsync(string[] tags, int skip, int take, string sort)
        {
            // Tags are stored as JSON arrays, so each tag is matched in quoted form: "news" is
            // searched as "\"news\"" and does not match inside "newsletter". Every tagged page of
            // the site is loaded and filtered in memory, where Contains is case-sensitive.
            var quoted = tags.Select(t => JsonConvert.SerializeObject(t)).ToList();
            var pages = await GetActivePages(x => x.SiteID == SiteId && x.Tags != null).Include(x => x.MenuItems).ToListAsync();
            return ToViewModels(pages.Where(p => quoted.Any(p.Tags.Contains)).AsQueryable().ToDataSourceResult(skip, take, string.IsNullOrWhiteSpace(sort) ? "Sorting ASC" : sort));
        }

        public async Task<DataResult<IEnumerable<PageViewModel>>> GetEventsAsync(DateTime? start, DateTime? end, int skip, int take, string sort, string tags)
        {
            var query = GetActivePages(x => x.SiteID == SiteId && x.EventStartDate != null);
            if (start.HasValue)
                query = query.Where(x => (x.EventEndDate ?? x.EventStartDate) >= start);
            if (end.HasValue)
                query = query.Where(x => x.EventStartDate <= end);
            // Each tag narrows the query further, so every listed tag must be present; tags are
            // JSON-quoted as in GetPagesByTagAsync, and this Contains runs in the database.
            foreach (var tag in (tags ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => JsonConvert.SerializeObject(t.Trim())))
                query = query.Where(x => x.Tags.Contains(tag));
            // Runs synchronously; Task.FromResult only wraps the finished result.
            return await Task.FromResult(ToViewModels(query.Include(x => x.MenuItems).ToDataSourceResult(skip, take, string.IsNullOrWhiteSpace(sort) ? "EventStartDate ASC" : sort)));
        }

        public async Task<List<string>> GetPageTagsAsync()
        {
            return await Db.PageTags.Select(x => x.TagName).OrderBy(x => x).ToListAsync();
        }

        // the menu's pages, each under the page whose Sorting is its parent's; maxDepth 0 = every level
        public async Task<List<MenuItemViewModel>> GetMenuAsync(string menuId, string parentSorting, List<PageViewModel> menuPages, int maxDepth)
        {
            if (menuPages == null)
            {
                var pages = await GetActivePages(x => x.SiteID == SiteId && x.MenuItems.Any(m => m.MenuID == menuId)).Include(x => x.MenuItems).OrderBy(x => x.Sorting).ToListAsync();
                menuPages = pages.Select(x => new PageViewModel(x)).ToList();
            }
            // With no parentSorting, the top level is every page whose parent is not itself in the
            // menu, so a menu can start below the site root.
            var level = parentSorting == null
                ? menuPages.Where(p => menuPages.All(x => x.Sorting != p.ParentSorting))
                : menuPages.Where(p => p.ParentSorting == parentSorting);
            var items = new List<MenuItemViewModel>();
            foreach (var p in level.ToList())
            {
                var item = new MenuItemViewModel(p, Lang);
                // maxDepth 1 stops here and 0 stays 0, so it never stops; 3 gives three levels.
                if (maxDepth != 1)
                {
                    var children = await GetMenuAsync(menuId, p.Sorting, menuPages, Math.Max(maxDepth - 1, 0));
                    // Leaf items get null Items rather than an empty list.
                    item.Items = children.Any() ? children : null;
                }
                items.Add(item);
            }
            return items;
        }

        // the page's parents, the root first and its own parent last
        public async Task<List<MenuItemViewModel>> GetBreadCrumbMenuItemsAsync(Guid? pageId)
        {
            var page = await Db.Pages.FindAsync(pageId ?? Guid.Empty);
            if (page?.Sorting == null)
                return new List<MenuItemViewModel>();
            var groups = page.Sorting.Split(',');
            // Builds every ancestor path, so "0001,0002,0003" gives "0001" and "0001,0002" but not
            // the page itself; inactive ancestors are dropped by GetActivePages.
            var sortings = Enumerable.Range(1, groups.Length - 1).Select(n => string.Join(",", groups.Take(n))).ToList();
            var parents = await GetActivePages(x => x.SiteID == page.SiteID && sortings.Contains(x.Sorting)).Include(x => x.MenuItems).OrderBy(x => x.Sorting).ToListAsync();
            return parents.Select(x => new MenuItemViewModel(new PageViewModel(x), Lang)).ToList();
        }

        // a category's pages, or a page's sisters, that show in the page menu
        public async Task<List<MenuItemViewModel>> GetPageMenuItemsAsync(Guid? pageId, int take)
        {
            var page = await Db.Pages.FindAsync(pageId ?? Guid.Empty);
            if (page?.Sorting == null)
                return new List<MenuItemViewModel>();
            // A category lists its own children and a page lists its siblings; a top-level page
            // has no parent, so the four-character top level is used instead.
            var parent = !page.IsPage ? page.Sorting : page.Sorting.Length > 5 ? page.Sorting.Substring(0, page.Sorting.Length - 5) : null;
            var query = parent == null
                ? GetActivePages(x => x.SiteID == page.SiteID && x.Sorting.Length == 4)
                : GetActivePages(x => x.SiteID == page.SiteID && x.Sorting.StartsWith(parent + ",") && x.Sorting.Length == parent.Length + 5);
            query = query.Where(x => x.ShowInPageMenu).Include(x => x.MenuItems).OrderBy(x => x.Sorting);
            // A take of 0 or less returns every match.
            if (take > 0)
                query = query.Take(take);
            return (await query.ToListAsync()).Select(x => new MenuItemViewModel(new PageViewModel(x), Lang)).ToList();
        }

        private IQueryable<Page> GetChildPages(Page parent, bool allLevels)
        {
            var prefix = parent.Sorting + ",";
            // Direct children are exactly one group longer: parent "0001" matches "0001,0005"
            // (length 9) but not "0001,0005,0002".
            var length = prefix.Length + 4;
            return GetActivePages(x => x.SiteID == parent.SiteID && x.Sorting.StartsWith(prefix) && (allLevels || x.Sorting.Length == length));
        }

        // 404 for a missing, passive or unpublished page, 403 when the visitor's groups may not read it
        private DataResult<PageViewModel> Read(Page page)
        {
            var now = DateTime.Now;
            // A null publish date compares as false, so it never blocks the page.
            if (page == null || page.IsActive != 1 || page.PublishStartDate > now || page.PublishEndDate < now)
                return new DataResult<PageViewModel> { Success = false, StatusCode = 404 };

            // Everyone is always added, so anonymous visitors get that group's rights; GetUser
            // deserialises a new list on each call, so adding to it changes nothing stored.
            var groups = GetUser()?.Groups ?? new List<Guid>();
            groups.Add(Defaults.Groups.Everyone);
            var rights = page.PageSecurties.Where(x => groups.Contains(x.GroupID)).ToList();
            // At least one read grant is needed, and a deny on any of the visitor's groups
            // overrides every grant.
            if (!rights.Any(x => x.Reads == 1) || rights.Any(x => x.Deny == 1))
                return new DataResult<PageViewModel> { Success = false, StatusCode = 403 };

            // Each right is granted if any of the visitor's groups has it; a deny has already
            // returned 403 above.
            var vm = new PageViewModel(page)
            {
                Read = true,
                Write = rights.Any(x => x.Writes == 1),
                Modify = rights.Any(x => x.Modify == 1),
                Delete = rights.Any(x => x.Deletes == 1)
            };
            return new DataResult<PageViewModel> { Success = true, StatusCode = 200, Data = vm, Count = 1, PageNo = 1 };
        }

        private static DataResult<IEnumerable<PageViewModel>> ToViewModels(DataResult<IEnumerable<Page>> pages)
        {
            // ToList builds the view models now rather than when the caller enumerates them.
            return new DataResult<IEnumerable<PageViewModel>>
            {
                Success = pages.Success,
                StatusCode = pages.StatusCode,
                Data = pages.Data.Select(x => new PageViewModel(x)).ToList(),
                Count = pages.Count,
                PageSize = pages.PageSize,
                PageNo = pages.PageNo
            };
        }

        public void Dispose()
        {
            // Queries returned by this service must be enumerated before it is disposed.
            Db.Dispose();
        }
    }
}
