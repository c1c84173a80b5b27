/*
 * Describes an admin page that belongs to one Modul through ModulID and holds a collection of
 * AdminPageUser rows.
 */
using System;
using System.Collections.Generic;

namespace Norvovex.Cms.Models
{
    public class AdminPage
    {
        public AdminPage()
        {
            // Starts the collection empty so callers can add to it without a null check.
            this.AdminPageUsers = new HashSet<AdminPageUser>();
        }
        public Guid AdminPageID { get; set; }
        public string AdminPage1 { get; set; }
        public Guid ModulID { get; set; }
        public string PageDescription { get; set; }
        public virtual ICollection<AdminPageUser> AdminPageUsers { get; set; }
        public virtual Modul Modul { get; set; }
    }
}
