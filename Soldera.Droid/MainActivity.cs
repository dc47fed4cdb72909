/*
 * Launch screen that shows a pulsing loading logo, reads an optional notification payload from the
 * launch intent, and calls SolderaApp.LoadData. It then routes to HomeActivity or WelcomeActivity
 * and finishes itself. When a stored user exists, it first refreshes that user from the security
 * service and stores the payload in shared SolderaApp state.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Soldera.Droid.Activities;
using Soldera.Droid.SQLite;
using Soldera.Models.Requests;
using Newtonsoft.Json;
using Soldera.Models.Security;
using System.Collections.Generic;
using System.Threading.Tasks;
using Soldera.SA.PACSA;

namespace Soldera.Droid
{
    [Activity(MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/MyTheme.Main")]
    public class MainActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            NotificationData data = null;

            try
            {
               // A missing extras bundle or a missing or malformed "data" string throws here; the
               // exception is swallowed and data stays null.
               data = JsonConvert.DeserializeObject<NotificationData>(this.Intent.Extras.GetString("data"));
            }
            catch (Exception err)
            {

            }

            FontsOverride.setDefaultFont(this, "MONOSPACE", "Fonts/archivonarrowregular.ttf");
            FontsOverride.setDefaultFont(this, "SERIF", "Fonts/leaguegothicregular.otf");

            // The loading layout has to be set before InitialAnimation runs, because img_loading
            // is looked up inside it.
            SetContentView(Resource.Layout.Loading);         

            InitialAnimation();
            // InitialAnimation and LoadData are both async void, so loading starts without waiting
            // for the animation.
            LoadData(data);
        }

        public async void InitialAnimation()
        {
            Animation anim = AnimationUtils.LoadAnimation(this, Resource.Animation.loading_animation);

            anim.RepeatMode = RepeatMode.Reverse;
            // Infinite repeats forever with Reverse, so the logo pulses back and forth until the
            // activity finishes.
            anim.RepeatCount = Animation.Infinite;

            var imgLoading = FindViewById<ImageView>(Resource.Id.img_loading);

            await Task.Run(() =>
            {
                // Views belong to the UI thread, so the animation is started there.
                RunOnUiThread(() => imgLoading.StartAnimation(anim));
                return;
            });
        }

        public async void LoadData(NotificationData data)
        {
            if (data == null)
            {
                // The 3-second pause only applies on a normal launch; opening from a notification
                // skips it.
                await Task.Delay(3000);
            }

            await SolderaApp.LoadData(this);

            // A UserId of 0 is treated the same as having no stored user.
            if (SolderaApp.currentUser != null && SolderaApp.currentUser.UserId != 0)
            {
                try
                {
					var accessSA = new SecurityServiceAccess(SolderaApp.PacAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };

                    var resUser = await accessSA.FindUserById(SolderaApp.currentUser.UserId);

                    // If the lookup fails or throws, the cached user is kept and navigation still
                    // goes to HomeActivity.
                    if (resUser.Successful)
                    {
                        SolderaApp.currentUser = resUser.Result;
                    }
				}
                catch (Exception err) { }

                SolderaApp.notificationData = data;

                StartActivity(typeof(HomeActivity));
            } else {
                StartActivity(typeof(WelcomeActivity));
            }

            // Finishing removes the loading screen from the back stack.
            this.Finish();
        }
    }
}
