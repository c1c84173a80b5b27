namespace Norvovex.Cms.Models
{
    using System;
    using System.Collections.Generic;
    
    public class SupportFile
    {
        /// <summary>
        /// The link list starts empty rather than null, so attachments can be added to a new file.
        /// </summary>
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
        /// <summary>
        /// Kept as text, so sizes compare and sort as strings, e.g. "9" sorts after "10".
        /// </summary>
        public string FileSize { get; set; }
    
        public virtual ICollection<SupportTicketFile> SupportTicketFiles { get; set; }
        public virtual User CreatedByUser { get; set; }
        public virtual User ModifiedByUser { get; set; }
    }
}
