using System;

namespace Norvovex.Cms.Models.ViewModels
{
    /// <summary>
    /// EnterpreneurId is the owning record's Guid; ListOrder is an int sort position.
    /// </summary>
    public class FounderViewModel
    {
        public Guid Id { get; set; }
        public Guid EnterpreneurId { get; set; }
        public string Name { get; set; }
        public string Picture { get; set; }
        public string HistoryTxt { get; set; }
        public int ListOrder { get; set; }
        public int Status { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
