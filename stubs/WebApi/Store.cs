// Replacement of the real web APIs (PHAPIURL and PacAPIURL), which cannot be had here: the data
// it serves, held in memory and loaded at start from a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Soldera.Models.Consulting;
using Soldera.Models.Phs;
using Soldera.Models.Security;

namespace Soldera.ReplacementApi
{
    /// <summary>
    /// The whole data file: users and consulting are shared, each Ph keeps its records apart
    /// (as each Ph has its own database on the real service).
    /// </summary>
    public class Store
    {
        public List<User> Users { get; set; } = new List<User>();
        public List<ConsultingProfession> Professions { get; set; } = new List<ConsultingProfession>();
        public List<ConsultingQuestion> Questions { get; set; } = new List<ConsultingQuestion>();
        public Dictionary<long, PhData> Phs { get; set; } = new Dictionary<long, PhData>();

        public static Store Load(string file)
        {
            return JsonConvert.DeserializeObject<Store>(File.ReadAllText(file));
        }
    }

    public class PhData
    {
        public List<Property> Properties { get; set; } = new List<Property>();
        public List<Resident> Residents { get; set; } = new List<Resident>();
        public List<Vehicle> Vehicles { get; set; } = new List<Vehicle>();
        public List<Pet> Pets { get; set; } = new List<Pet>();
        public List<AdditionalService> AdditionalServices { get; set; } = new List<AdditionalService>();
        public List<Storage> Storages { get; set; } = new List<Storage>();
        public List<Document> Documents { get; set; } = new List<Document>();
        public List<Guard> Guards { get; set; } = new List<Guard>();
        public List<GuardRequest> GuardRequests { get; set; } = new List<GuardRequest>();
        public List<Message> Messages { get; set; } = new List<Message>();
        public List<Invitation> Invitations { get; set; } = new List<Invitation>();

        /// <summary>
        /// Files uploaded through Guards/SetAWS, by the name given back; not part of the data file.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

        /// <summary>
        /// Ids of the properties where the user is a resident (or, with ownerOnly, an owner).
        /// </summary>
        public HashSet<long> PropertiesOfUser(long userId, bool ownerOnly)
        {
            return new HashSet<long>(Residents
                .Where(r => r.User != null && r.User.UserId == userId && r.Property != null && (r.IsOwner || !ownerOnly))
                .Select(r => r.Property.PropertyId));
        }
    }

    /// <summary>
    /// An invitation sent through Properties/SendOwnerInvitation (kept, no mail sent).
    /// </summary>
    public class Invitation
    {
        public long PropertyId { get; set; }
        public string Email { get; set; }
        public long? ResidentId { get; set; }
        public bool IsOwner { get; set; }
    }

    /// <summary>
    /// How one kind of record of a Ph is stored: its list, its id as text, how a new id is given,
    /// and the ids of the properties it belongs to (for the PropertyId / UserResident / UserOwner
    /// filters of Index).
    /// </summary>
    public class Table<T>
    {
        public Func<PhData, List<T>> Rows;
        public Func<T, string> Key;
        public Action<List<T>, T> NewKey;
        public Func<T, IEnumerable<long>> PropertyIds;
        /// <summary>
        /// When set, the UserResident filter keeps the records that are that user (Residents).
        /// </summary>
        public Func<T, long, bool> IsUser;

        public int IndexOf(List<T> rows, string key)
        {
            return rows.FindIndex(r => string.Equals(Key(r), key, StringComparison.OrdinalIgnoreCase));
        }

        public static Action<List<T>, T> NextLong(Func<T, long> get, Action<T, long> set)
        {
            return (rows, row) => set(row, rows.Count == 0 ? 1 : rows.Max(get) + 1);
        }
    }
}
