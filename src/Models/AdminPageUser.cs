/*
 * Holds access flags for one AdminPage, linked through AdminPageID. Reads, Writes, Deletes and
 * Deny are nullable bytes, so an unset flag is distinct from zero.
 */
using System;

namespace Norvovex.Cms.Models
{
    public class AdminPageUser
    {
        public System.Guid RecordID { get; set; }
        public Nullable<System.Guid> AdminPageUserID { get; set; }
        public System.Guid AdminPageID { get; set; }
        public Nullable<byte> Reads { get; set; }
        public Nullable<byte> Writes { get; set; }
        public Nullable<byte> Deletes { get; set; }
        public Nullable<byte> Deny { get; set; }
        public System.Guid AdminPageGroupID { get; set; }

        public virtual AdminPage AdminPage { get; set; }
    }
}
