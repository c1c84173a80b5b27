using System;

namespace Norvovex.Cms.Models
{
    /// <summary>
    /// Localised text comes in pairs, the base field plus an "En" field. PageId is optional.
    /// </summary>
    public class Product
    {
        public System.Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string NameEn { get; set; }
        public string Description { get; set; }
        public string DescriptionEn { get; set; }
        public string ProductGroup { get; set; }
        public string ProductGroupEn { get; set; }
        /// <summary>
        /// Weight, Dimension and Thickness are strings, so any units are part of the text.
        /// </summary>
        public string Weight { get; set; }
        public string Dimension { get; set; }
        public string MaterialType { get; set; }
        public string MaterialTypeEn { get; set; }
        public string Thickness { get; set; }
        public bool IsNew { get; set; }
        public bool HasPatent { get; set; }
        public string Url { get; set; }
        public string UrlEn { get; set; }
        public Nullable<System.Guid> PageId { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public System.Guid CreatedBy { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public System.Guid ModifiedBy { get; set; }
    }
}
