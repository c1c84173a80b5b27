namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Sirkuler
    {
        public Sirkuler()
        {
            this.EntityProperties = new HashSet<EntityProperty>();
        }
    
        public System.Guid ID { get; set; }
        public string Lang { get; set; }
        public int Year { get; set; }
        public int No { get; set; }
        public int Sube { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public System.DateTime Date { get; set; }
        public bool IsActive { get; set; }
        public Nullable<System.Guid> Owner { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public System.Guid CreatedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public System.Guid ModifiedBy { get; set; }
        public string ShortDescription { get; set; }
        public string Keywords { get; set; }
        public string FileName { get; set; }
        public double FileSize { get; set; }
        public int RecordType { get; set; }
        public Nullable<int> ContentType { get; set; }
        public string OwnerName { get; set; }
        public string OwnerEmail { get; set; }
        public string OwnerPhone { get; set; }
        public string OwnerExt { get; set; }
        public string OwnerDepartment { get; set; }
    
        public virtual User CreatedByUser { get; set; }
        public virtual User ModifiedByUser { get; set; }
        public virtual User OwningUser { get; set; }
        public virtual PropertyValue SubePv { get; set; }
        public virtual ICollection<EntityProperty> EntityProperties { get; set; }
        public virtual PropertyValue RecordTypePv { get; set; }
    }
}
namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Site
    {
        public Site()
        {
            this.Pages = new HashSet<Page>();
            this.SiteSecurities = new HashSet<SiteSecurity>();
        }
    
        public System.Guid SiteID { get; set; }
        public string SiteName { get; set; }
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
namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class SiteSecurity
    {
        public System.Guid SiteRecordID { get; set; }
        public System.Guid SiteID { get; set; }
        public System.Guid UserID { get; set; }
    
        public virtual Site Site { get; set; }
    }
}
namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class SupportFile
    {
        public SupportFile()
        {
            this.SupportTicketFiles = new HashSet<SupportTicketFile>();
        }
    
        public System.Guid Id { get; set; }
        public string FileName { get; set; }
        public string FileOriginalName { get; set; }
        public string MimeType { get; set; }
        public System.Guid ModifiedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public System.Guid CreatedBy { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public string FileSize { get; set; }
    
        public virtual ICollection<SupportTicketFile> SupportTicketFiles { get; set; }
        public virtual User CreatedByUser { get; set; }
        public virtual User ModifiedByUser { get; set; }
    }
}
namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class SupportTicket
    {
        public SupportTicket()
        {
            this.SupportTicketResponses = new HashSet<SupportTicketResponse>();
        }
    
        public System.Guid Id { get; set; }
        public int SubjectId { get; set; }
        public string Message { get; set; }
        public int StatusId { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public System.Guid CreatedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public System.Guid ModifiedBy { get; set; }

        public virtual ICollection<SupportTicketResponse> SupportTicketResponses { get; set; }
        public virtual User CreatedByUser { get; set; }
        public virtual User ModifiedByUser { get; set; }
        public virtual PropertyValue StatusPv { get; set; }
        public virtual PropertyValue SubjectPv { get; set; }
    }
}
namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class SupportTicketFile
    {
        public System.Guid Id { get; set; }
        public System.Guid FileId { get; set; }
        public System.Guid TicketResponseId { get; set; }
    
        public virtual SupportFile SupportFile { get; set; }
        public virtual SupportTicketResponse SupportTicketResponse { get; set; }
    }
}
namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class SupportTicketResponse
    {
        public SupportTicketResponse()
        {
            this.SupportTicketFiles = new HashSet<SupportTicketFile>();
        }
    
        public System.Guid Id { get; set; }
        public System.Guid TicketId { get; set; }
        public string Answer { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public System.Guid CreatedBy { get; set; }
        public System.Guid ModifiedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
    
        public virtual SupportTicket SupportTicket { get; set; }
        public virtual User CreatedByUser { get; set; }
        public virtual User ModifiedByUser { get; set; }
        public virtual ICollection<SupportTicketFile> SupportTicketFiles { get; set; }
    }
}
namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class User
    {
        public User()
        {
            this.UsersCreatedBy = new HashSet<User>();
            this.UsersModifiedBy = new HashSet<User>();
            this.SirkulersCreatedBy = new HashSet<Sirkuler>();
            this.SirkulersModifiedBy = new HashSet<Sirkuler>();
            this.KbFilesCreatedBy = new HashSet<KbFile>();
            this.KbFilesModifiedBy = new HashSet<KbFile>();
            this.SupportTicketsCreatedBy = new HashSet<SupportTicket>();
            this.SupportTicketsModifiedBy = new HashSet<SupportTicket>();
            this.SupportTicketResponsesCreatedBy = new HashSet<SupportTicketResponse>();
            this.SupportTicketResponsesModifiedBy = new HashSet<SupportTicketResponse>();
            this.SupportFilesCreatedBy = new HashSet<SupportFile>();
            this.SupportFilesModifiedBy = new HashSet<SupportFile>();
        }
        
        public System.Guid UserID { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public string NameSurname { get; set; }
        public string Company { get; set; }
        public string Title_TR { get; set; }
        public string Title_EN { get; set; }
        public string Email { get; set; }
        public string Tel { get; set; }
        public string Extension { get; set; }
        public string Faks { get; set; }
        public string Gsm { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string Zipcode { get; set; }
        public int Status { get; set; }
        public string Country { get; set; }
        public int Departman { get; set; }
        public System.Guid GroupID { get; set; }
        public string Groups { get; set; }
        public double Sorting { get; set; }
        public System.Guid CreatedBy { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public System.Guid ModifiedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public int RecordType { get; set; }
        public bool IsRegistered { get; set; }
        public string Xdata { get; set; }
    
        public virtual UsersGroup UsersGroup { get; set; }
        public virtual ICollection<User> UsersCreatedBy { get; set; }
        public virtual User CreatedByUser { get; set; }
        public virtual ICollection<User> UsersModifiedBy { get; set; }
        public virtual User ModifiedByUser { get; set; }
        public virtual PropertyValue DepartmentPv { get; set; }
        public virtual ICollection<Sirkuler> SirkulersCreatedBy { get; set; }
        public virtual ICollection<Sirkuler> SirkulersModifiedBy { get; set; }
        public virtual ICollection<KbFile> KbFilesCreatedBy { get; set; }
        public virtual ICollection<KbFile> KbFilesModifiedBy { get; set; }
        public virtual ICollection<SupportTicket> SupportTicketsCreatedBy { get; set; }
        public virtual ICollection<SupportTicket> SupportTicketsModifiedBy { get; set; }
        public virtual ICollection<SupportTicketResponse> SupportTicketResponsesCreatedBy { get; set; }
        public virtual ICollection<SupportTicketResponse> SupportTicketResponsesModifiedBy { get; set; }
        public virtual ICollection<SupportFile> SupportFilesCreatedBy { get; set; }
        public virtual ICollection<SupportFile> SupportFilesModifiedBy { get; set; }
    }
}
namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class UsersGroup
    {
        public UsersGroup()
        {
            this.PageSecurties = new HashSet<PageSecurty>();
            this.Users = new HashSet<User>();
        }
    
        public System.Guid GroupID { get; set; }
        public string GroupFullname { get; set; }
        public Nullable<byte> GroupLevel { get; set; }
        public Nullable<byte> IsVisible { get; set; }
        public string Description { get; set; }
        public Nullable<byte> IsManager { get; set; }
        public bool IsEditable { get; set; }
    
        public virtual ICollection<PageSecurty> PageSecurties { get; set; }
        public virtual ICollection<User> Users { get; set; }
    }
}
namespace Norvovex.Cms.Models
{
    using System;
    
    public class vwPage
    {
        public System.Guid PageID { get; set; }
        public System.Guid SiteID { get; set; }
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
        public byte IsActive { get; set; }
        public bool IsPrintable { get; set; }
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
        public string Tags { get; set; }
        public Nullable<System.Guid> ParentCategoryID { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public string CreatedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public string ModifiedBy { get; set; }
        public string PageContent { get; set; }
        public string MenuID { get; set; }
        public string AuthorName { get; set; }
        public string AuthorTitle { get; set; }
        public string Xdata { get; set; }
    }
}
