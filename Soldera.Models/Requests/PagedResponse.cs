/*
 * Returns one page of results along with the total count, page number, page size and the filter
 * that was applied.
 */
using System.Collections.Generic;

namespace Soldera.Models.Requests
{
    public class PagedResponse<T>
    {
        public int Total { get; set; }
        public int Page { get; set; }
        public int PageSize { get; set; }
        public string Filter { get; set; }

        public IEnumerable<T> Results { get; set; }
    }
}
