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
        /// <summary>
        /// AnswerService copies this from the view model on every save.
        /// </summary>
        public System.Guid TicketId { get; set; }
        public string Answer { get; set; }
        public System.DateTime CreatedOn { get; set; }
        /// <summary>
        /// AnswerService sets CreatedBy only on insert and ModifiedBy on every save; with nobody
        /// signed in both become Guid.Empty.
        /// </summary>
        public System.Guid CreatedBy { get; set; }
        public System.Guid ModifiedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
    
        public virtual SupportTicket SupportTicket { get; set; }
        public virtual User CreatedByUser { get; set; }
        public virtual User ModifiedByUser { get; set; }
        public virtual ICollection<SupportTicketFile> SupportTicketFiles { get; set; }
    }
}
