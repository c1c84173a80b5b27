/*
 * Records a request against a KbFile, keeping the file id, the user id, the request IP and the
 * creation time.
 */
using System;

namespace Norvovex.Cms.Models
{
    public class KbStat
    {
        public System.Guid Id { get; set; }
        public System.Guid FileId { get; set; }
        public System.Guid UserId { get; set; }
        public string RequestIP { get; set; }
        public System.DateTime CreatedOn { get; set; }

        public virtual KbFile KbFile { get; set; }
    }
}
