/*
 * Groups AdminPage entries under one module id, with a name, a description and a nullable byte
 * active flag.
 */
using System;
using System.Collections.Generic;

namespace Norvovex.Cms.Models
{
    public class Modul
    {
        public Modul()
        {
            // Starts empty so pages can be added without a null check.
            this.AdminPages = new HashSet<AdminPage>();
        }
        public Guid ModuleID { get; set; }
        public string ModulName { get; set; }
        public string ModuleDescription { get; set; }
        public Nullable<byte> IsActive { get; set; }

        public virtual ICollection<AdminPage> AdminPages { get; set; }
    }
}
