/*
 * Common paging input: page, page size, a text filter and flags for returning a total or only
 * active items.
 */
namespace Soldera.Models.Requests
{
    public class PaginationQuery
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
        public string Filter { get; set; }
        public bool ReturnTotal { get; set; }
        public bool ReturnOnlyActive { get; set; }
    }
}
