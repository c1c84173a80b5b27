namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Joins a SupportFile to a SupportTicketResponse through FileId and TicketResponseId.
    /// </summary>
    public class SupportTicketFile
    {
        public System.Guid Id { get; set; }
        public System.Guid FileId { get; set; }
        public System.Guid TicketResponseId { get; set; }
    
        public virtual SupportFile SupportFile { get; set; }
        public virtual SupportTicketResponse SupportTicketResponse { get; set; }
    }
}
