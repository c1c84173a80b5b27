namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Ties a UserID to the Site named by SiteID.
    /// </summary>
    public class SiteSecurity
    {
        public System.Guid SiteRecordID { get; set; }
        public System.Guid SiteID { get; set; }
        public System.Guid UserID { get; set; }
    
        public virtual Site Site { get; set; }
    }
}
