using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;
using Soldera.Models.Security;

namespace Soldera.Droid.SQLite
{
    /// <summary>
    /// The app's local database, in its personal folder. The signed-in user is kept whole (as
    /// JSON), so that the app can open signed in while the web API cannot be reached.
    /// </summary>
    public class LocalDatabase
    {
        public static string DatabasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "soldera.db3");

        readonly SQLiteAsyncConnection connection = new SQLiteAsyncConnection(DatabasePath);

        /// <summary>
        /// The signed-in user, or null when nobody has signed in.
        /// </summary>
        public async Task<User> GetUser()
        {
            await connection.CreateTableAsync<UserSession>();
            var session = await connection.Table<UserSession>().FirstOrDefaultAsync();
            await connection.CloseAsync();
            return session == null ? null : JsonConvert.DeserializeObject<User>(session.Data);
        }
    }

    public class UserSession
    {
        [PrimaryKey]
        public long UserId { get; set; }
        public string Data { get; set; }
    }
}
