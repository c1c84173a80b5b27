namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Site
    {
        /// <summary>
        /// Both collections start empty rather than null, so code can add to them before the entity
        /// is loaded.
        /// </summary>
        public Site()
        {
            this.Pages = new HashSet<Page>();
            this.SiteSecurities = new HashSet<SiteSecurity>();
        }
    
        public System.Guid SiteID { get; set; }
        public string SiteName { get; set; }
        /// <summary>
        /// CmsService finds the current site by this value matching the upper-cased language, so
        /// "tr" looks up "TR".
        /// </summary>
        public string SiteFolderName { get; set; }
        public string Meta_Title { get; set; }
        public string Meta_URL { get; set; }
        public string Meta_Description { get; set; }
        public string Meta_Keywords { get; set; }
        public string Meta_Distribution { get; set; }
        public string Meta_Rating { get; set; }
        public string Meta_Robots { get; set; }
        public string Meta_Revisit { get; set; }
        public Nullable<bool> Meta_NoCache { get; set; }
        public string XData { get; set; }
        public Nullable<byte> IsActive { get; set; }
        public Nullable<byte> IsSiteLog { get; set; }
    
        public virtual ICollection<Page> Pages { get; set; }
        public virtual ICollection<SiteSecurity> SiteSecurities { get; set; }
    }
}
