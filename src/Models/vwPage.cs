namespace Norvovex.Cms.Models
{
    using System;
    
    public class vwPage
    {
        public System.Guid PageID { get; set; }
        public System.Guid SiteID { get; set; }
        /// <summary>
        /// The comma-joined path of four-character groups that CmsService uses to find parents and
        /// children, e.g. "0001,0003".
        /// </summary>
        public string Sorting { get; set; }
        public string FileName { get; set; }
        public string Title { get; set; }
        public string ShortDescription { get; set; }
        public string StaticPage { get; set; }
        public string PageTarget { get; set; }
        public Nullable<bool> ShowPager { get; set; }
        public Nullable<bool> ShowDescription { get; set; }
        public string CategoryListingTemplate { get; set; }
        public string CategorySortOrder { get; set; }
        public Nullable<int> Category_PageSize { get; set; }
        public Nullable<System.DateTime> PublishStartDate { get; set; }
        public Nullable<System.DateTime> PublishEndDate { get; set; }
        public Nullable<System.DateTime> EventStartDate { get; set; }
        public Nullable<System.DateTime> EventEndDate { get; set; }
        public string EventLocation { get; set; }
        public string Image02 { get; set; }
        public bool IsPage { get; set; }
        /// <summary>
        /// A byte; CmsService treats only the value 1 as active.
        /// </summary>
        public byte IsActive { get; set; }
        public bool IsPrintable { get; set; }
        /// <summary>
        /// Nullable here, so null must be handled alongside true and false.
        /// </summary>
        public Nullable<bool> IsCategoryDefaultPage { get; set; }
        public bool IsChange { get; set; }
        public bool ShowTitle { get; set; }
        public bool ShowInPageMenu { get; set; }
        public bool ShowInMobileSite { get; set; }
        public int MobileSorting { get; set; }
        public int VisitCount { get; set; }
        public int PrintCount { get; set; }
        public int RateCount { get; set; }
        public int RateTotal { get; set; }
        /// <summary>
        /// JSON array text, the same form as Page.Tags.
        /// </summary>
        public string Tags { get; set; }
        public Nullable<System.Guid> ParentCategoryID { get; set; }
        public System.DateTime CreatedOn { get; set; }
        /// <summary>
        /// CreatedBy and ModifiedBy are text, not Guid, as on Page.
        /// </summary>
        public string CreatedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public string ModifiedBy { get; set; }
        public string PageContent { get; set; }
        /// <summary>
        /// A single MenuID per row rather than a collection of menu items.
        /// </summary>
        public string MenuID { get; set; }
        public string AuthorName { get; set; }
        public string AuthorTitle { get; set; }
        public string Xdata { get; set; }
    }
}
