/*
 * Describes a resident tied to a Property, with an owner flag, optional age, an optional linked
 * User and a GenderType. GenderType and Service number their members from 1.
 */
using Soldera.Models.Security;

namespace Soldera.Models.Phs
{
    public enum GenderType
    {
        Male = 1,
        Female,
        Other
    }

    public enum Service
    {
        BabySister = 1,
        Maid,
        Escort,
        Driver
    }

    public class Resident
    {
        public long ResidentId { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public int? Age { get; set; }
        public string Document { get; set; }
        public User User { get; set; }
        public bool IsOwner { get; set; }
        public Property Property { get; set; }
        public bool IsMaid { get; set; }
        public string Phone { get; set; }
        public GenderType GenderType { get; set; }
        /// <summary>
        /// Null when no Service applies. Service also has a Maid member, which is independent of
        /// the IsMaid flag.
        /// </summary>
        public Service? ServiceType { get; set; }
    }
}
