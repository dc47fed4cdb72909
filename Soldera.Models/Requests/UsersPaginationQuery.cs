/*
 * Paging input for users with an active-only flag, optional start and end dates and an optional
 * user id. It repeats PaginationQuery's fields instead of inheriting them.
 */
using System;

namespace Soldera.Models.Requests
{
    public class UsersPaginationQuery
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
        public string Filter { get; set; }
        public bool ReturnTotal { get; set; }
        public bool ReturnOnlyActive { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public long? UserId { get; set; }
    }
}
