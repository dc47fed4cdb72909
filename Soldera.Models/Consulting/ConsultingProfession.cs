/*
 * Models a consulting profession as a tree node with a sort order, icons, assigned consultants and
 * child professions. The class also acts as an equality comparer that matches professions by id.
 */
using Soldera.Models.Security;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soldera.Models.Consulting
{
    public class ConsultingProfession : IEqualityComparer<ConsultingProfession>
    {
        public int ConsultingProfessionId { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string IconWhite { get; set; }
        public int Order { get; set; }
        public ConsultingProfession Parent { set; get; }
        public List<User> Consultants { get; set; }
        public List<ConsultingProfession> Children { get; set; }
        public int TotalConsultants
        {
            get
            {
                // A null list (Children, Consultants, or a child's Consultants) counts as empty.
                try
                {
                    // Only one level of children is summed, so grandchildren's consultants are not
                    // counted. Example: 3 own consultants and children holding 2 and null gives 3
                    // + (2 + 0) = 5.
                    int childrenCounter = Children?.Select(c => c.Consultants?.Count ?? 0).Sum() ?? 0;
                    return (Consultants?.Count ?? 0) + childrenCounter;
                }
                catch (Exception)
                {
                    // Any exception during counting makes the whole total 0 rather than a partial
                    // sum.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Professions are equal exactly when their ids match. GetHashCode hashes that same id, so
        /// the comparer stays consistent in Distinct or dictionaries.
        /// </summary>
        public bool Equals(ConsultingProfession x, ConsultingProfession y)
        {
            return x.ConsultingProfessionId == y.ConsultingProfessionId;
        }

        public int GetHashCode(ConsultingProfession obj)
        {
            return obj.ConsultingProfessionId.GetHashCode();
        }
    }
}
