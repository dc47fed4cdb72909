/*
 * Starts the app the way the device does, through a launch intent, and checks which screen it
 * lands on and what it does with a user saved from an earlier run. A saved user is seeded with a
 * changed name so the tests can tell a server refresh from the stored copy. Notification data
 * passed as an intent extra must survive the launch, and a broken PacAPIURL shows the fallback to
 * the saved user.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Soldera.Droid;
using Soldera.Droid.Activities;
using Soldera.Models.Requests;
using Xunit;

namespace Soldera.Tests.App
{
    /// <summary>MainActivity, as the device starts the app.</summary>
    public class LaunchTests
    {
        [Fact]
        public async Task PlainLaunchWithoutSavedUserOpensWelcome()
        {
            await using var app = await AppHost.StartAsync(TestData.Data());
            app.Device.Launch();
            // This wait gets a longer limit of 10000 than the other waits.
            app.Device.WaitUntil(() => app.Device.Activities.Count == 1 && app.Device.Top is WelcomeActivity, 10000);
            Assert.Null(SolderaApp.currentUser);
        }

        [Fact]
        public async Task SavedUserIsRefreshedAndKeepsTheNotification()
        {
            var saved = TestData.Ana();
            saved.Name = "Ana (guardada)";
            // The saved name differs from the server's copy, so the name read after launch shows
            // which copy the app kept.
            await using var app = await AppHost.StartAsync(TestData.Data(), saved);
            app.Device.Launch(new Intent().PutExtra("data", "{\"module\":4,\"phId\":1}"));
            app.Device.WaitUntil(() => app.Device.Activities.Count == 1 && app.Device.Top is HomeActivity);
            // The server's name replaced the saved one, which proves the user was refreshed on
            // launch.
            Assert.Equal("Ana", SolderaApp.currentUser.Name);
            Assert.Equal(1, SolderaApp.currentUser.PhsResident.Single().PhId);
            // The module value in the extra's JSON has to come back as
            // NotificationModule.Messaging on the app's static notification data.
            Assert.Equal(NotificationModule.Messaging, SolderaApp.notificationData.module);
        }

        [Fact]
        public async Task SavedUserIsKeptWhenTheServerIsDown()
        {
            var saved = TestData.Ana();
            saved.Name = "Ana (guardada)";
            await using var app = await AppHost.StartAsync(TestData.Data(), saved);
            // With the API address unreachable the refresh fails, and the saved user, with its
            // changed name, must still open HomeActivity.
            SolderaApp.PacAPIURL = "http://127.0.0.1:9";
            app.Device.Launch(new Intent().PutExtra("data", "{\"module\":1}"));
            app.Device.WaitUntil(() => app.Device.Top is HomeActivity);
            Assert.Equal("Ana (guardada)", SolderaApp.currentUser.Name);
            Assert.Equal(1, SolderaApp.currentUser.PhsResident.Single().PhId);
        }
    }
}
