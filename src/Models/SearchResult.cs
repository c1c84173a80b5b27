/*
 * Carries search result documents, a Total count held as a long, and an error string.
 */
using System.Collections.Generic;
using Norvovex.Cms.Models.Performans.Cloud.Search;

namespace Norvovex.Cms.Models
{
    public class SearchResult
    {
        public IEnumerable<SearchResultDocument> Data { get; set; }
        public long Total { get; set; }
        public string Errors { get; set; }
    }
}
