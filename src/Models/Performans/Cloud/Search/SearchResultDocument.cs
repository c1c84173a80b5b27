/*
 * Holds one search result as plain settable properties with no logic; Tags, Metadata and
 * DocumentDate stay null unless whoever fills the object sets them.
 */
using System;
using System.Collections.Generic;

namespace Norvovex.Cms.Models.Performans.Cloud.Search
{
    public class SearchResultDocument
    {
        public string ExternalId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Content { get; set; }
        public string Language { get; set; }
        public string ContentType { get; set; }
        public string Category { get; set; }
        public IEnumerable<string> Tags { get; set; }
        public string Url { get; set; }
        public Dictionary<string, object> Metadata { get; set; }
        public DateTime? DocumentDate { get; set; }
    }
}
