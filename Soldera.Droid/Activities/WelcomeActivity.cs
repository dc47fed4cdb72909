/*
 * A portrait screen that only inflates the Welcome layout, with no logic beyond the standard
 * OnCreate.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;

namespace Soldera.Droid.Activities
{
    [Activity(Theme = "@style/MyTheme.Main", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WelcomeActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Welcome);
        }
    }
}
