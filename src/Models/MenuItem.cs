/*
 * Joins a Menu to a Page through the string MenuID and the Guid PageID.
 */
using System;

namespace Norvovex.Cms.Models
{
    public class MenuItem
    {
        public System.Guid RecordID { get; set; }
        public string MenuID { get; set; }
        public Guid PageID { get; set; }
        public virtual Menu Menu { get; set; }
        public virtual Page Page { get; set; }
    }
}
