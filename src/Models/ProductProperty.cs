/*
 * Holds a product property with the names NameTr and NameEn and the Product entries linked to it.
 */
using System;
using System.Collections.Generic;

namespace Norvovex.Cms.Models
{
    public class ProductProperty
    {
        public ProductProperty()
        {
            this.Products = new HashSet<Product>();
        }

        public System.Guid Id { get; set; }
        public string NameTr { get; set; }
        public string NameEn { get; set; }

        public virtual ICollection<Product> Products { get; set; }
    }
}
