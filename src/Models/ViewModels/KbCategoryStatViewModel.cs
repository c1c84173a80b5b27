/*
 * A flat row pairing a category's id, name, permalink and optional parent with an integer Count.
 */
using System;
using System.Web;

namespace Norvovex.Cms.Models.ViewModels
{
    public class KbCategoryStatViewModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Permalink { get; set; }
        public Guid? ParentCategoryId { get; set; }
        public int Count { get; set; }
    }
}
