/*
 * Extends PaginationQuery with optional resident user, owner user and property ids.
 */
namespace Soldera.Models.Requests
{
    public class PropertiesPaginationQuery : PaginationQuery
    {
        public long? UserResident { get; set; }
        public long? UserOwner { get; set; }
        public long? PropertyId { get; set; }
    }
}
