/*
 * Models an account with names, login data, tokens, profile data, an active flag, a creation date,
 * an optional social network and a PhsResident list. Roles are kept in RolesId as a
 * comma-separated string of Roles numbers, which HasRole reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soldera.Models.Security
{
    public class User
    {
        public long UserId { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public SocialNetworks? SocialNetwork { get; set; }
        public string SNToken { get; set; }
        public string RolesId { get; set; }
        public bool Active { get; set; }
        public string Token { get; set; }
        public string RecoveryToken { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string ProfilePicture { get; set; }
        public DateTime? Birth { get; set; }
        public string Phone { get; set; }
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// Splits RolesId on commas, trims each entry and parses it as a Roles number. Example: "2,
        /// 4" gives Admin and Owner, so HasRole(Roles.Owner) is true. An empty or non-numeric entry
        /// makes int.Parse throw.
        /// </summary>
        public bool HasRole(Roles role)
        {
            return RolesId.Split(',').Select(r => (Roles)int.Parse(r.Trim())).Contains(role);
        }
        public List<Phs.Ph> PhsResident { get; set; }
    }
}
