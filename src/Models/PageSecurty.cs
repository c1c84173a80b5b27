/*
 * Grants one group, and optionally one user, a set of nullable byte flags on a Page: read, write,
 * delete, modify, administrator and deny.
 */
using System;

namespace Norvovex.Cms.Models
{
    public class PageSecurty
    {
        public System.Guid PageSecurityID { get; set; }
        public System.Guid PageID { get; set; }
        public Nullable<byte> Reads { get; set; }
        public Nullable<byte> Writes { get; set; }
        public Nullable<byte> Deletes { get; set; }
        public Nullable<byte> Modify { get; set; }
        public Nullable<byte> Administrator { get; set; }
        public Nullable<byte> Deny { get; set; }
        public System.Guid GroupID { get; set; }
        /// <summary>
        /// Nullable, so a row may carry a GroupID with no UserID.
        /// </summary>
        public Nullable<System.Guid> UserID { get; set; }

        public virtual Page Page { get; set; }
        public virtual UsersGroup UsersGroup { get; set; }
    }
}
