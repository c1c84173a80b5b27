/*
 * Base MVC controller that prepares every request before its action runs. It creates a fresh
 * CmsService, takes the language from it, and derives view paths, thread culture and many ViewBag
 * values from the service and app settings. It also loads the language's JSON localization files
 * into one dynamic object. After the result executes, the service is disposed. Helpers build on
 * Lang and DbService, so they depend on OnActionExecuting having set both first.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Norvovex.Cms.Models.ViewModels;
using Norvovex.Cms.Services;

namespace Norvovex.Cms.Abstraction
{
  public class BaseController : Controller
  {
    private const string i18nFolder = "~/files/i18n/";

    public CmsService DbService { get; set; }

    public string Lang { get; set; }

    public CultureInfo Culture { get; set; }

    public string MainViewsPath { get; set; }

    public string LayoutPath { get; set; }

    public string DisplayTemplatesPath { get; set; }

    public dynamic LocalizationDictionary { get; set; }

    /// <summary>
    /// Files in ~/files/i18n/{Lang} are keyed by name without extension, and each is parsed through
    /// a cache keyed by path and last write time, so an edited file gets a new key.
    /// </summary>
    private dynamic Loadi18NFiles()
    {
      DirectoryInfo info = new DirectoryInfo(this.Server.MapPath(i18nFolder + this.Lang));
      FileInfo[] files = info.GetFiles("*.json");
      Dictionary<string, dynamic> dictionary = files.ToDictionary(fi => Path.GetFileNameWithoutExtension(fi.Name), fi => InMemoryCache.Get<dynamic>(new
      {
        Path = fi.FullName,
        LastWriteTimeUtc = fi.LastWriteTimeUtc
      }, () =>
      {
        string json = System.IO.File.ReadAllText(fi.FullName, Encoding.UTF8);
        return JsonConvert.DeserializeObject<dynamic>(json);
      }));
      // A site.json file is required, because the indexer throws KeyNotFoundException without it.
      dynamic site = dictionary["site"];
      foreach (string name in dictionary.Keys.Where(x => x != "site"))
      {
        try
        {
          // Each other file becomes a property of site (menu.json becomes site["menu"]). Any file
          // that cannot be attached is skipped silently.
          site[name] = dictionary[name];
        }
        catch
        {
        }
      }
      return site;
    }

    public void SetPageTitleFromConfig(string configPageName, string pageName, string fallbackTitle)
    {
      // Blocks on the async version, which runs on a thread-pool thread.
      Task.Run(() => this.SetPageTitleFromConfigAsync(configPageName, pageName, fallbackTitle)).GetAwaiter().GetResult();
    }

    public async Task SetPageTitleFromConfigAsync(
      string configPageName,
      string pageName,
      string fallbackTitle)
    {
      // Yields Guid.Empty when no page id is configured. If content.Data is null, PageId becomes
      // null and Title falls back to fallbackTitle.
      Guid id = GetPageIdFromConfig(configPageName, this.Lang);
      DataResult<PageViewModel> content = await this.DbService.GetPageAsync(id, false, 0, 0, "");
      this.ViewBag.PageId = content.Data?.PageId;
      this.ViewBag.Title = content.Data?.Title ?? fallbackTitle;
      this.ViewBag.PageName = pageName;
    }

    public RedirectResult RedirectPermanentHtmlExtensions(string urlToRedirect)
    {
      string qs = this.Request.QueryString.ToString();
      // A query of a=1 turns "/page" into "/page?a=1". An empty query adds nothing.
      string queryString = !string.IsNullOrWhiteSpace(qs) ? "?" + qs : "";
      return this.RedirectPermanent(urlToRedirect + queryString);
    }

    public static Guid GetPageIdFromConfig(string pageName, string lang = "tr")
    {
      Guid id = Guid.Empty;
      try
      {
        // The key for page "about" in "tr" is app:pageid:about:tr. A missing or malformed value
        // makes the constructor throw, and the method then returns Guid.Empty.
        id = new Guid(ConfigurationManager.AppSettings["app:pageid:" + pageName + ":" + lang]);
      }
      catch
      {
      }
      return id;
    }

    public async Task<Dictionary<string, List<MenuItemViewModel>>> GetMenuItemsAsync()
    {
      // Each menu of the current site is loaded separately. A menu whose load or Add throws is
      // written to the console and left out.
      List<string> menuIdList = await this.DbService.Db.Menus.Where(x => x.SiteID == this.DbService.SiteId).Select(x => x.MenuID).ToListAsync();
      Dictionary<string, List<MenuItemViewModel>> dictionary = new Dictionary<string, List<MenuItemViewModel>>();
      foreach (string menuId in menuIdList)
      {
        try
        {
          List<MenuItemViewModel> menu = await this.DbService.GetMenuAsync(menuId, null, null, 0);
          dictionary.Add(menuId, menu);
        }
        catch (Exception ex)
        {
          Console.WriteLine(ex);
        }
      }
      return dictionary;
    }

    protected override void OnActionExecuting(ActionExecutingContext filterContext)
    {
      // Each request gets its own service, and it is released in OnResultExecuted or Dispose.
      this.DbService = new CmsService("");
      string sharedViewsPath = "~/Views/Shared";
      this.Lang = this.ViewBag.Lang = this.DbService.Lang.ToLowerInvariant();
      this.MainViewsPath = "~/Views/Home";
      this.DisplayTemplatesPath = sharedViewsPath + "/DisplayTemplates";
      // Uses the language's original casing, unlike Lang: "TR" gives Lang "tr" but
      // _Layout-TR.cshtml.
      this.LayoutPath = sharedViewsPath + "/_Layout-" + this.DbService.Lang + ".cshtml";
      Uri url = this.HttpContext.Request.Url;
      this.ViewBag.Url = url != null ? url.ToString() : null;
      // Defaults to the page URL until an action sets a real image.
      this.ViewBag.PageImage = this.ViewBag.Url;
      this.ViewBag.PageTags = this.DbService.CurrentSite?.Meta_Keywords;
      this.ViewBag.SiteUrl = url?.Scheme + "://" + url?.Authority + this.Url.Content("~");
      this.ViewBag.AppName = ConfigurationManager.AppSettings["app:name"] ?? "";
      this.ViewBag.AppColor = ConfigurationManager.AppSettings["app:color"] ?? "";
      this.ViewBag.GoogleAnalyticsCode = ConfigurationManager.AppSettings["app:google:analyticscode"] ?? "";
      this.ViewBag.FacebookAppId = ConfigurationManager.AppSettings["app:facebook:appid"] ?? "";
      this.ViewBag.FacebookPageUrl = ConfigurationManager.AppSettings["app:facebook:page"] ?? "";
      this.ViewBag.TwitterScreenName = ConfigurationManager.AppSettings["app:twitter:screenName"] ?? "";
      // Throws CultureNotFoundException for a language name the runtime does not know.
      this.Culture = CultureInfo.GetCultureInfo(this.Lang);
      Thread.CurrentThread.CurrentCulture = this.Culture;
      Thread.CurrentThread.CurrentUICulture = this.Culture;
      this.ViewBag.Localization = this.LocalizationDictionary = this.Loadi18NFiles();
      base.OnActionExecuting(filterContext);
    }

    protected override void OnResultExecuted(ResultExecutedContext filterContext)
    {
      this.DbService.Dispose();
      base.OnResultExecuted(filterContext);
    }

    // also when the action or its result failed, and OnResultExecuted did not run
    protected override void Dispose(bool disposing)
    {
      this.DbService?.Dispose();
      base.Dispose(disposing);
    }
  }
}
