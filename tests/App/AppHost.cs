using System;
using System.IO;
using System.Threading.Tasks;
using Android.Host;
using Newtonsoft.Json;
using Soldera.Droid;
using Soldera.Droid.SQLite;
using Soldera.Models.Security;
using SQLite;

namespace Soldera.Tests.App
{
    /// <summary>
    /// The app on the stand-in device, pointed at a replacement server holding the test's data,
    /// with a fresh local database.
    /// </summary>
    public sealed class AppHost : IAsyncDisposable
    {
        public TestServer Server { get; private set; }
        public Device Device { get; private set; }

        public static async Task<AppHost> StartAsync(object data, User savedUser = null)
        {
            var host = new AppHost { Server = await TestServer.StartAsync(JsonConvert.SerializeObject(data)) };
            SolderaApp.PHAPIURL = SolderaApp.PacAPIURL = host.Server.Url;
            SolderaApp.currentUser = null;
            SolderaApp.notificationData = null;
            SolderaApp.currentProfessionSelected = null;
            SolderaApp.currentLoadedProfessions = null;
            LocalDatabase.DatabasePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");
            if (savedUser != null)
            {
                using (var db = new SQLiteConnection(LocalDatabase.DatabasePath))
                {
                    db.CreateTable<UserSession>();
                    db.Insert(new UserSession { UserId = savedUser.UserId, Data = JsonConvert.SerializeObject(savedUser) });
                }
            }
            host.Device = new Device(typeof(SolderaApp).Assembly);
            return host;
        }

        /// <summary>A view of the activity on top, looked up on the UI thread.</summary>
        public T View<T>(int id) where T : Android.Views.View
        {
            return Device.Run(() => Device.Top.FindViewById<T>(id));
        }

        /// <summary>The text of a view, read on the UI thread.</summary>
        public string Text(Android.Views.View view, int id)
        {
            return Device.Run(() => view.FindViewById<Android.Widget.TextView>(id).Text);
        }

        public async ValueTask DisposeAsync()
        {
            Device.Dispose();
            await Server.DisposeAsync();
            File.Delete(LocalDatabase.DatabasePath);
        }
    }
}
