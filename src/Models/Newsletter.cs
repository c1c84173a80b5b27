/*
 * Describes one newsletter issue for a site, with its issue number, title, file path, template
 * name, editable HTML and an optional record date.
 */
using System;

namespace Norvovex.Cms.Models
{
    public class Newsletter
    {
        public System.Guid RecordID { get; set; }
        public Nullable<int> Issue { get; set; }
        public string Title { get; set; }
        public string FilePath { get; set; }
        public string Template { get; set; }
        public System.Guid SiteID { get; set; }
        public string EditableHTML { get; set; }
        public Nullable<System.DateTime> RecordDate { get; set; }
    }
}
