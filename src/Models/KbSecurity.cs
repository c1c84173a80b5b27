/*
 * Pairs one KbFile, found by FileId, with one user group id.
 */
using System;

namespace Norvovex.Cms.Models
{
    public class KbSecurity
    {
        public System.Guid Id { get; set; }
        public System.Guid FileId { get; set; }
        public System.Guid UserGroupId { get; set; }

        public virtual KbFile KbFile { get; set; }
    }
}
