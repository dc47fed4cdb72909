/*
 * Paging and filter settings for messages that add an unread-only flag, an optional From/To date
 * range and optional user and property ids. It does not inherit PaginationQuery.
 */
using System;

namespace Soldera.Models.Requests
{
    public class MessagesPaginationQuery
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
        public string Filter { get; set; }
        public bool ReturnTotal { get; set; }
        public bool ReturnOnlyUnRead { get; set; }
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
        public long? UserId { get; set; }
        public long? PropertyId { get; set; }
    }
}
