/*
 * Drives the consulting screens end to end against a local test server and checks what the user
 * sees and what the server stores. Data seeds a two-level profession tree and one answered
 * question, and OpenList starts the app with that data and waits for SelectProfessionsActivity to
 * settle. Each test then works the list through the device helper: reading rows, tapping one to
 * open CreateQuestionActivity, going back, or sending a question. The sent question is read back
 * through ConsultingServiceAccess, and a bad PacAPIURL is used to force a failed send.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Widget;
using Soldera.Droid;
using Soldera.Droid.Activities.Consulting;
using Soldera.Models.Consulting;
using Soldera.Models.Security;
using Soldera.SA.PACSA;
using Xunit;

namespace Soldera.Tests.App
{
    /// <summary>SelectProfessionsActivity, its list and the question form.</summary>
    public class ConsultingTests
    {
        /// <summary>
        /// Builds a profession whose icon sits under the "Brown" folder named by its id, with the
        /// given number of consultant users (ids counting up from 10) and the given children.
        /// </summary>
        static ConsultingProfession Profession(int id, string name, int consultants, params ConsultingProfession[] children) => new ConsultingProfession
        {
            ConsultingProfessionId = id,
            Name = name,
            Icon = "http://127.0.0.1/icons/Brown/" + id + ".png",
            Consultants = Enumerable.Range(0, consultants).Select(i => new User { UserId = 10 + i }).ToList(),
            Children = children.ToList(),
        };

        static object Data()
        {
            // Derecho has 1 consultant of its own and two children with 2 and 0, while
            // Arquitectura has none; the list assertions below depend on exactly these counts.
            var professions = new[]
            {
                Profession(1, "Derecho", 1, Profession(11, "Laboral", 2), Profession(12, "Familia", 0)),
                Profession(2, "Arquitectura", 0),
            };
            // A single answered question for Arquitectura with one answer not yet shown and one
            // shown; the badge check in the first test expects the value 1 from this seed.
            var question = new ConsultingQuestion
            {
                QuestionId = Guid.NewGuid(), User = TestData.Ana(), ConsultingProfession = professions[1], State = ConsultingQuestionStates.Answered, Question = "¿Licencia?",
                Answers = new List<ConsultingQuestionAnswer> { new ConsultingQuestionAnswer { Answer = "Sí", Shown = false }, new ConsultingQuestionAnswer { Answer = "No", Shown = true } },
            };
            return TestData.Data(professions: professions, questions: new[] { question });
        }

        static async Task<AppHost> OpenList()
        {
            var app = await AppHost.StartAsync(Data());
            // The current user is set on the app's static state before the activity starts, since
            // the screens read it from there.
            SolderaApp.currentUser = TestData.Ana();
            app.Device.Start("SelectProfessionsActivity");
            // The list is only read once the activity is on top and no dialog remains open, so the
            // rows are in place before any assertion.
            app.Device.WaitUntil(() => app.Device.Top is SelectProfessionsActivity && app.Device.Dialogs.Count == 0);
            return app;
        }

        [Fact]
        public async Task ListShowsBadgeAndProfessionsAndSendingAQuestionClosesBothScreens()
        {
            await using var app = await OpenList();
            var list = app.View<ListView>(Resource.Id.selectProfessionLV);
            Assert.Equal("1", app.View<TextView>(Resource.Id.consultingBadge).Text);
            Assert.Equal(2, list.ChildCount);
            var first = list.GetChildAt(0);
            Assert.Equal("Derecho", app.Text(first, Resource.Id.txtConsultingAdminProfession));
            // The count covers the profession and its children: 1 own + 2 from Laboral + 0 from
            // Familia gives 3.
            Assert.Equal("3 consultores", app.Text(first, Resource.Id.txtConsultingAHomeConsultantQty));
            // There are three sub-profession slots; with only two children the third stays empty
            // and the others carry a leading dash.
            Assert.Equal(new[] { "-Laboral", "-Familia", "" }, new[] { Resource.Id.txtConsultingSubProfession1, Resource.Id.txtConsultingSubProfession2, Resource.Id.txtConsultingSubProfession3 }.Select(id => app.Text(first, id)));
            // The row shows the seeded icon with the "Brown" folder swapped for "White".
            Assert.Equal("http://127.0.0.1/icons/White/1.png", first.FindViewById<ImageView>(Resource.Id.imgConsultingAProfessionIcon).ImageUrl);
            // The gradient bar appears on the row with consultants; the second row, with 0, must
            // not get it.
            Assert.Equal("@drawable/bg_blue_gradient", first.FindViewById<Android.Views.View>(Resource.Id.bar).Background);
            Assert.Equal("0 consultores", app.Text(list.GetChildAt(1), Resource.Id.txtConsultingAHomeConsultantQty));
            Assert.NotEqual("@drawable/bg_blue_gradient", list.GetChildAt(1).FindViewById<Android.Views.View>(Resource.Id.bar).Background);

            app.Device.ClickRow(list, 0);
            app.Device.WaitUntil(() => app.Device.Top is CreateQuestionActivity);
            Assert.Equal("Derecho", app.View<TextView>(Resource.Id.txtQuestionProfession).Text);
            app.Device.Type(app.View<EditText>(Resource.Id.txtQuestion), "¿Puedo trabajar desde casa?");
            app.Device.Tap(app.View<Button>(Resource.Id.btnSendQuestion));
            // A successful send closes the form and the list together, leaving no activity open.
            app.Device.WaitUntil(() => app.Device.Activities.Count == 0);

            // The question is read back from the test server to prove the send reached it, not
            // only that the screens closed.
            var questions = (await new ConsultingServiceAccess(app.Server.Url).FindUserQuestions(1)).Result;
            var sent = questions.Single(q => q.Question == "¿Puedo trabajar desde casa?");
            Assert.Equal(1, sent.ConsultingProfession.ConsultingProfessionId);
            Assert.Equal(ConsultingQuestionStates.Open, sent.State);
            Assert.Equal(1, sent.Ph.PhId);
        }

        [Fact]
        public async Task BackFromTheFormRendersTheListAgain()
        {
            await using var app = await OpenList();
            var list = app.View<ListView>(Resource.Id.selectProfessionLV);
            var adapter = list.Adapter;
            app.Device.ClickRow(list, 1);
            app.Device.WaitUntil(() => app.Device.Top is CreateQuestionActivity);
            Assert.Equal("Arquitectura", app.View<TextView>(Resource.Id.txtQuestionProfession).Text);
            app.Device.Back();
            app.Device.WaitUntil(() => app.Device.Top is SelectProfessionsActivity && list.Adapter != adapter && app.Device.Dialogs.Count == 0);
            Assert.Equal(2, list.ChildCount);
        }

        [Fact]
        public async Task ARefusedQuestionKeepsTheFormWithAToast()
        {
            await using var app = await OpenList();
            app.Device.ClickRow(app.View<ListView>(Resource.Id.selectProfessionLV), 0);
            app.Device.WaitUntil(() => app.Device.Top is CreateQuestionActivity);
            // The API address is broken only after the form is open, so loading works and just the
            // send fails.
            SolderaApp.PacAPIURL = "http://127.0.0.1:9";
            app.Device.Tap(app.View<Button>(Resource.Id.btnSendQuestion));
            app.Device.WaitUntil(() => app.Device.Toasts.Contains("No se pudo enviar la pregunta"));
            // After the failure the form stays on top, so the typed question is not lost.
            Assert.IsType<CreateQuestionActivity>(app.Device.Top);
        }
    }
}
