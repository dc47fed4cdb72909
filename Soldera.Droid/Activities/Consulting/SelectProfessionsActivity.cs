/*
 * Lists consulting professions and launches question creation for the one the user taps. render
 * shows a blocking loading dialog, fetches the badge text and the professions through SolderaApp,
 * then assigns Professions, whose setter binds the list. A tap stores the chosen profession in
 * SolderaApp.currentProfessionSelected and starts CreateQuestionActivity with request code 1.
 * OnActivityResult reacts to that code: Ok is passed back to this activity's caller and the
 * activity closes, while FirstUser reloads the list.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Soldera.Droid.Adapters;
using Soldera.Droid.Activities.Consulting;

using Android.Support.V7.App;
using Android.Support.V4.Content;
using Android.Support.V4.Media;
using Android.Support.V4.App;

using Soldera.Models.Consulting;

using Soldera.Models;

namespace Soldera.Droid.Activities.Consulting
{
    [Activity(Theme = "@style/MyTheme.Main", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SelectProfessionsActivity : AppCompatActivity
    {

        List<ConsultingProfession> professions;
        public List<ConsultingProfession> Professions
        {
            get { return professions; }
            // Each assignment rebuilds the adapter, and removing the handler before adding it
            // keeps exactly one ItemClick subscription however often render runs.
            set { professions = value;
                ConsultingAdminProfessionAdapter adapter = new ConsultingAdminProfessionAdapter(this, professions);
                FindViewById<ListView>(Resource.Id.selectProfessionLV).Adapter = adapter;
                FindViewById<ListView>(Resource.Id.selectProfessionLV).ItemClick -= ProfessionSelectItem_Click;
                FindViewById<ListView>(Resource.Id.selectProfessionLV).ItemClick += ProfessionSelectItem_Click;
            }
        }


        private void ProfessionSelectItem_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Indexes the same list the adapter was built from, so this relies on rows following
            // its order.
            SolderaApp.currentProfessionSelected = professions.ElementAt(e.Position);
            StartActivityForResult(typeof(CreateQuestionActivity), 1);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SelectProfessionsView);

            render();

        }

        public async void render()
        {
            var fragmentTransaction = SupportFragmentManager.BeginTransaction();
            LoadingFragment dialogFragment = new LoadingFragment();
            // Not cancelable, so the dialog blocks the screen until both awaits below finish.
            dialogFragment.Cancelable = false;
            dialogFragment.Show(fragmentTransaction, "");
            FindViewById<TextView>(Resource.Id.consultingBadge).Text = await SolderaApp.GetConsultingBadge();
            await SolderaApp.FindConsultingProfessionsByParents();
            dialogFragment.Dismiss(); 
            // Reads the list that SolderaApp holds after the load above.
            Professions = SolderaApp.currentLoadedProfessions;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {

            if (requestCode == 1)
            {
                // Ok is forwarded to this activity's caller, and FirstUser triggers a fresh load.
                if (resultCode == Result.Ok)
                {
                    SetResult(Result.Ok);
                    Finish();
                }
                else if (resultCode == Result.FirstUser)
                {
                    render();
                }
            }



            base.OnActivityResult(requestCode, resultCode, data);
        }

    }
}
