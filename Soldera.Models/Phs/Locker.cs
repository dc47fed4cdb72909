/*
 * Identifies a locker by code and public flag, with a reference to its Property.
 */
namespace Soldera.Models.Phs
{
    public class Locker
    {
        public long LockerId { get; set; }
        public string Code { get; set; }
        public bool IsPublic { get; set; }        
        public Property property { get; set; }      
    }
}
