/*
 * Flattens a stored Page record into an object for views. The constructor copies fields, passes
 * text through ToSafeChars, fills defaults for nullable values and parses the JSON held in Tags
 * and Xdata, swallowing parse failures so a bad record still yields a model. Parent, Pages, the
 * file lists and the permission flags are only settable here, so the caller must fill them. The
 * computed properties derive URLs, targets and presence checks from that state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Norvovex.Cms.Models.ViewModels
{
    public class PageViewModel
    {
        /// <summary>
        /// Leaves every property at its default, for callers that fill the properties themselves.
        /// </summary>
        public PageViewModel() { }

        public PageViewModel(Page page)
        {
            // A null page yields the same empty model as the parameterless constructor.
            if (page == null)
                return;

            PageId = page.PageID;
            SiteId = page.SiteID;
            Sorting = page.Sorting;
            FileName = page.FileName;
            Title = page.Title.ToSafeChars();
            ShortDescription = page.ShortDescription.ToSafeChars();
            StaticPage = page.StaticPage;
            PageTarget = page.PageTarget;
            // Missing flags become false and a missing page size becomes 0; a missing sort order
            // becomes "Sorting ASC".
            ShowPager = page.ShowPager.GetValueOrDefault();
            ShowDescription = page.ShowDescription.GetValueOrDefault();

            CategoryListingTemplate = page.CategoryListingTemplate;
            CategorySortOrder = page.CategorySortOrder ?? "Sorting ASC";
            CategoryPageSize = page.Category_PageSize.GetValueOrDefault();

            PublishStartDate = page.PublishStartDate;
            PublishEndDate = page.PublishEndDate;
            EventStartDate = page.EventStartDate;
            EventEndDate = page.EventEndDate;

            EventLocation = page.EventLocation;

            PageImage = page.Image02;
            IsPage = page.IsPage;
            IsActive = page.IsActive;
            ShowTitle = page.ShowTitle;
            ShowInPageMenu = page.ShowInPageMenu;

            ParentCategoryId = page.ParentCategoryID;

            AuthorName = page.AuthorName;
            AuthorTitle = page.AuthorTitle;

            CreatedOn = page.CreatedOn;
            ModifiedOn = page.ModifiedOn;

            // Null content becomes empty, and right single quotes become apostrophes before the
            // ToSafeChars pass.
            PageContent = (page.PageContent ?? "").Replace("’", "'").ToSafeChars();

            // MenuItems must be non-null here; only the menu IDs are kept.
            MenuList = page.MenuItems.Select(y => y.MenuID).ToList();

            try
            {
                // Tags stays null when the JSON is null, malformed or not a string array, because
                // the exception is swallowed.
                Tags = JsonConvert.DeserializeObject<List<string>>(page.Tags);
            }
            catch (Exception)
            {
                // ignored
            }

            try
            {
                // new Guid throws on null or badly formatted text, and either case records
                // Guid.Empty.
                CreatedBy = new Guid(page.CreatedBy);
            }
            catch (Exception)
            {
                CreatedBy = Guid.Empty;
            }

            try
            {
                ModifiedBy = new Guid(page.ModifiedBy);
            }
            catch (Exception)
            {
                ModifiedBy = Guid.Empty;
            }

            try
            {
                // Blank Xdata is skipped. Otherwise the value is whatever Json.NET produces for
                // the text, such as a JObject, read through dynamic.
                if (!string.IsNullOrWhiteSpace(page.Xdata))
                {
                    Xdata = JsonConvert.DeserializeObject<object>(page.Xdata);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #region Properties

        public Guid PageId { get; set; }

        public Guid SiteId { get; set; }

        public string Sorting { get; set; }

        /// <summary>
        /// Drops the last five characters, e.g. "0000100003" gives "00001"; five characters or
        /// fewer give null.
        /// </summary>
        public string ParentSorting => Sorting != null && Sorting.Length > 5 ? Sorting.Substring(0, Sorting.Length - 5) : null;

        /// <summary>
        /// A non-blank StaticPage overrides FileName.
        /// </summary>
        public string Url => string.IsNullOrWhiteSpace(StaticPage) ? FileName : StaticPage;

        public string FileName { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Uses current-culture casing, so the result depends on the request's culture.
        /// </summary>
        public string TitleUpperCase => Title.ToUpper(CultureInfo.CurrentCulture).ToSafeChars();

        public string ShortDescription { get; set; }

        public string StaticPage { get; set; }

        public bool IsStaticPageExistsInCms { get; set; }

        public string StaticPageType { get; set; }

        public string PageTarget { get; set; }

        /// <summary>
        /// A blank PageTarget defaults to _parent.
        /// </summary>
        public string Target => string.IsNullOrWhiteSpace(PageTarget) ? "_parent" : PageTarget;

        public bool ShowPager { get; set; }

        public bool ShowDescription { get; set; }

        public string CategoryListingTemplate { get; set; }

        public string CategorySortOrder { get; set; }

        public int CategoryPageSize { get; set; }

        public DateTime? PublishStartDate { get; set; }

        public DateTime? PublishEndDate { get; set; }

        public DateTime? EventStartDate { get; set; }

        public DateTime? EventEndDate { get; set; }

        public string EventLocation { get; set; }

        public string PageImage { get; set; }

        public string MasterPageImage { get; set; }

        /// <summary>
        /// Removes every "../", e.g. "../../img/a.jpg" gives "img/a.jpg"; null or empty gives "".
        /// </summary>
        public string PageImageRelative => !string.IsNullOrEmpty(PageImage) ? PageImage.Replace("../", "") : "";

        public bool IsPage { get; set; }

        public byte IsActive { get; set; }

        public bool IsCategoryDefaultPage { get; set; }

        public bool ShowTitle { get; set; }

        public bool ShowInPageMenu { get; set; }

        public IEnumerable<string> Tags { get; set; }

        public Guid? ParentCategoryId { get; set; }

        public PageViewModel Parent { get; set; }

        public IEnumerable<PageViewModel> Pages { get; set; }

        public string AuthorName { get; set; }

        public string AuthorTitle { get; set; }

        public string OldUrl { get; set; }

        public dynamic Xdata { get; set; }

        public DateTime CreatedOn { get; set; }

        public Guid CreatedBy { get; set; }

        public DateTime ModifiedOn { get; set; }

        public Guid ModifiedBy { get; set; }

        public string PageContent { get; set; }

        public List<string> MenuList { get; set; }

        /// <summary>
        /// These checks call Any on the sequence, so a lazy sequence is enumerated again on each
        /// check.
        /// </summary>
        public bool HasPhotos => Images != null && Images.Any();

        public bool HasFiles => Files != null && Files.Any();

        public bool HasPagePhotos => PageImages != null && PageImages.Any();

        public bool HasPageFiles => PageFiles != null && PageFiles.Any();

        /// <summary>
        /// Content made only of line breaks, br tag variants, &amp;nbsp; and whitespace counts as
        /// empty, e.g. "&lt;br /&gt;&amp;nbsp;\r\n" gives false.
        /// </summary>
        public bool HasContent => !string.IsNullOrWhiteSpace(PageContent) && !string.IsNullOrWhiteSpace(PageContent.Replace(Environment.NewLine, "").Replace("<br />", "").Replace("<br>", "").Replace("<br/>", "").Replace("&nbsp;", "").Trim());

        public IEnumerable<FileInfo> Images { get; set; }

        public IEnumerable<FileInfo> Files { get; set; }

        public IEnumerable<FileInfoViewModel> PageImages { get; set; }

        public IEnumerable<FileInfoViewModel> PageFiles { get; set; }

        public bool Read { get; set; }

        public bool Write { get; set; }

        public bool Modify { get; set; }

        public bool Delete { get; set; }

        #endregion
    }
}
