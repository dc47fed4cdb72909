/*
 * Builds an open consulting question from the typed text, the app-wide current user and the
 * selected profession, and sends it through ConsultingServiceAccess. The activity then finishes
 * with a result code that the screen which started it reads. If the send fails or is refused, the
 * form stays open and a toast is shown, so the user can try again.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Soldera.Models.Consulting;
using Soldera.SA.PACSA;

namespace Soldera.Droid.Activities.Consulting
{
    /// <summary>
    /// Form for a question to the selected profession. Sending returns Result.Ok; Back without
    /// sending returns Result.FirstUser, so the list screen renders again.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.Main", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateQuestionActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.CreateQuestion);

            // SolderaApp.currentProfessionSelected must be set before this screen starts. Its Name
            // is only shown here, and the same object goes out with the question.
            FindViewById<TextView>(Resource.Id.txtQuestionProfession).Text = SolderaApp.currentProfessionSelected.Name;
            FindViewById<Button>(Resource.Id.btnSendQuestion).Click += SendQuestion_Click;
        }

        private async void SendQuestion_Click(object sender, EventArgs e)
        {
            // Ph is the user's first resident Ph, or null when there is none. Date is the device's
            // local time when Send is clicked.
            var question = new ConsultingQuestion
            {
                User = SolderaApp.currentUser,
                ConsultingProfession = SolderaApp.currentProfessionSelected,
                Question = FindViewById<EditText>(Resource.Id.txtQuestion).Text,
                State = ConsultingQuestionStates.Open,
                Date = DateTime.Now,
                Ph = SolderaApp.currentUser.PhsResident.FirstOrDefault()
            };
            var consulting = new ConsultingServiceAccess(SolderaApp.PacAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };
            var response = await consulting.CreateQuestion(question);
            // Successful covers the call itself, and Result covers whether the service accepted
            // the question. If either is false, the typed text stays in place for another try.
            if (response.Successful && response.Result)
            {
                // SetResult must come before Finish so the caller gets Ok instead of the default
                // Canceled.
                SetResult(Result.Ok);
                Finish();
            }
            else
            {
                Toast.MakeText(this, "No se pudo enviar la pregunta", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Replaces the default Back without calling base, so this Finish is the only one that
        /// runs.
        /// </summary>
        public override void OnBackPressed()
        {
            SetResult(Result.FirstUser);
            Finish();
        }
    }
}
