/*
 * An ApiResult that also carries page size, page number and a count for paged lists.
 */
namespace Norvovex.Cms.Abstraction
{
    public class DataResult<T> : Models.ApiResult<T>
    {
        public int PageSize { get; set; }
        public int Count { get; set; }
        public int PageNo { get; set; }
    }
}
