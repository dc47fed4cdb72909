/*
 * Identifies a storage unit by code and size string, with its Property.
 */
namespace Soldera.Models.Phs
{
    public class Storage
    {
        public long StorageId { get; set; }
        public string Code { get; set; }
        public string Size { get; set; }
        public Property property { get; set; }
    }
}
