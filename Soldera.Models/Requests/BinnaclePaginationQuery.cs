/*
 * Paging input with page, page size, filter and total flag, plus an undelivered-only flag and
 * optional guard and resident ids. It is not derived from PaginationQuery.
 */
namespace Soldera.Models.Requests
{
    public class BinnaclePaginationQuery
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
        public string Filter { get; set; }
        public bool ReturnTotal { get; set; }
        public bool ReturnOnlyUnDelivered { get; set; }
        public long? GuardId { get; set; }
        public long? ResidentId { get; set; }
    }
}
