/*
 * Describes one founder linked to an Enterpreneur by EnterpreneurId, with a name, a picture, text,
 * a list position and a status.
 */
using System;

namespace Norvovex.Cms.Models
{
    public class Founder
    {
        public System.Guid Id { get; set; }
        public System.Guid EnterpreneurId { get; set; }
        public string Name { get; set; }
        public string Picture { get; set; }
        public string HistoryTxt { get; set; }
        public int ListOrder { get; set; }
        public int Status { get; set; }
        public System.DateTime CreatedOn { get; set; }
    }
}
