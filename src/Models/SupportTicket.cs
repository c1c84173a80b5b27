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
        /// <summary>
        /// Subject and status are plain ints that also have the PropertyValue navigations SubjectPv
        /// and StatusPv.
        /// </summary>
        public int SubjectId { get; set; }
        public string Message { get; set; }
        public int StatusId { get; set; }
        public System.DateTime CreatedOn { get; set; }
        /// <summary>
        /// Both audit ids have User navigations, CreatedByUser and ModifiedByUser.
        /// </summary>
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
