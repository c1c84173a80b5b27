/*
 * Describes a named menu for one site, keyed by a string MenuID, with a template path and its
 * MenuItem entries.
 */
using System;
using System.Collections.Generic;

namespace Norvovex.Cms.Models
{
    public class Menu
    {
        public Menu()
        {
            // Starts empty so items can be added right after construction.
            this.MenuItems = new HashSet<MenuItem>();
        }
        public string MenuID { get; set; }
        public string MenuName { get; set; }
        public string Description { get; set; }
        public string TemplatePath { get; set; }
        public Guid SiteID { get; set; }
        public virtual ICollection<MenuItem> MenuItems { get; set; }
    }
}
