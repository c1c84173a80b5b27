namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Every audited entity type points its CreatedBy and ModifiedBy at a User, so each type has a
    /// pair of inverse collections here.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Every inverse collection starts empty rather than null, so a new User can be enumerated
        /// or added to without a null check.
        /// </summary>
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
        /// <summary>
        /// An int key that also has the PropertyValue navigation DepartmentPv.
        /// </summary>
        public int Departman { get; set; }
        /// <summary>
        /// GroupID backs the UsersGroup navigation; the Groups string is a separate value.
        /// </summary>
        public System.Guid GroupID { get; set; }
        public string Groups { get; set; }
        /// <summary>
        /// A double, unlike the comma-grouped string Sorting on pages.
        /// </summary>
        public double Sorting { get; set; }
        /// <summary>
        /// CreatedBy and ModifiedBy point to other User rows, giving CreatedByUser and
        /// ModifiedByUser with their inverses UsersCreatedBy and UsersModifiedBy.
        /// </summary>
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
