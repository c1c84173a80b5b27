using System;

namespace Norvovex.Cms.Models
{
    public class NewsletterSubscriber
    {
        /// <summary>
        /// The key is named ID here, while several other models use Id.
        /// </summary>
        public System.Guid ID { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public string IpAddress { get; set; }
    }
}
