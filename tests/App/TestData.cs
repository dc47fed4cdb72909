using System.Collections.Generic;
using Soldera.Models.Phs;
using Soldera.Models.Security;

namespace Soldera.Tests.App
{
    /// <summary>Data for the replacement server: one Ph, its signed-in user and their property.</summary>
    public static class TestData
    {
        public static readonly Ph Ph = new Ph { PhId = 1, Name = "Conjunto Prueba" };

        public static User Ana() => new User { UserId = 1, Name = "Ana", Surname = "Ruiz", RolesId = "5", PhsResident = new List<Ph> { Ph } };

        /// <summary>The server's data file: users, consulting, and Ph 1's database.</summary>
        public static object Data(object ph = null, object[] professions = null, object[] questions = null) => new
        {
            Users = new[] { Ana() },
            Professions = professions ?? new object[0],
            Questions = questions ?? new object[0],
            Phs = new Dictionary<string, object> { ["1"] = ph ?? new { } },
        };
    }
}
