using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Soldera.Droid;
using Soldera.Droid.Activities;
using Soldera.Droid.Adapters;
using Soldera.Models.Consulting;
using Soldera.Models.Content;
using Soldera.Models.Phs;
using Soldera.Models.Security;
using Xunit;

namespace Soldera.Tests.App
{
    /// <summary>The list adapters that have no screen of their own, on a list of the stand-in device.</summary>
    public class AdapterTests
    {
        static readonly User Luis = new User { UserId = 2, Name = "Luis", Surname = "Gómez" };

        static MessageDestinatary To(User user, bool read) => new MessageDestinatary { User = user, Read = read };

        static Message Mail(string subject, User from, params MessageDestinatary[] to) => new Message
        {
            MessageId = Guid.NewGuid(), Subject = subject, FromUser = from, MessageDestinataries = to, ChildrenMessages = new List<Message>(),
        };

        static async Task<AppHost> Screen(object ph = null)
        {
            var app = await AppHost.StartAsync(TestData.Data(ph));
            SolderaApp.currentUser = TestData.Ana();
            app.Device.Start("WelcomeActivity");
            app.Device.WaitUntil(() => app.Device.Top is WelcomeActivity);
            return app;
        }

        /// <summary>Puts a list on the screen, with the adapter that the activity is handed to.</summary>
        static T Show<T>(AppHost app, T list, Action<T, Activity> bind) where T : View
        {
            app.Device.Run(() =>
            {
                var top = app.Device.Top;
                ((ViewGroup)top.FindViewById<TextView>(Resource.Id.txtWelcome).Parent).AddView(list);
                bind(list, top);
                return list;
            });
            return list;
        }

        static ListView List(AppHost app, Func<Activity, BaseAdapter> adapter)
        {
            return Show(app, new ListView(app.Device.Top), (list, top) => list.Adapter = adapter(top));
        }

        static string[] Rows(AppHost app, ViewGroup list, int id, Func<View, string> read = null)
        {
            read = read ?? (v => ((TextView)v).Text);
            return app.Device.Run(() => Enumerable.Range(0, list.ChildCount).Select(i => read(list.GetChildAt(i).FindViewById<View>(id))).ToArray());
        }

        [Fact]
        public async Task NameListsShowOneRowPerRecord()
        {
            await using var app = await Screen();
            var people = new List<Resident> { new Resident { Name = "Ana", Surname = "Ruiz" }, new Resident { Name = "Luis", Surname = "Gómez" } };
            var names = new[] { "Ana Ruiz", "Luis Gómez" };
            Assert.Equal(names, Rows(app, List(app, a => new AdultAdapter(a, people)), Resource.Id.lbNames));
            Assert.Equal(names, Rows(app, List(app, a => new ChildrenAdapter(a, people)), Resource.Id.lbNamesc));
            Assert.Equal(names, Rows(app, List(app, a => new MaidAdapter(a, people)), Resource.Id.txt_name));
            Assert.Equal(names, Rows(app, List(app, a => new OldAdultAdapter(a, people)), Resource.Id.headerOldAdult));
            Assert.Equal(names, Rows(app, List(app, a => new YoungAdapter(a, people)), Resource.Id.tmpMembersHeader));
            var pets = new List<Pet> { new Pet { Name = "Firulais" }, new Pet { Name = "Misu" } };
            Assert.Equal(new[] { "Firulais", "Misu" }, Rows(app, List(app, a => new PetAdapter(a, pets)), Resource.Id.headerPet));
            var vehicles = new List<Vehicle> { new Vehicle { Plates = "ABC123" }, new Vehicle { Plates = "XYZ789" } };
            Assert.Equal(new[] { "ABC123", "XYZ789" }, Rows(app, List(app, a => new VehicleAdapter(a, vehicles)), Resource.Id.petHeader));
            var documents = new List<Document> { new Document { FileName = "acta.pdf" }, new Document { FileName = "reglamento.pdf" } };
            Assert.Equal(new[] { "acta.pdf", "reglamento.pdf" }, Rows(app, List(app, a => new DocumentAdapter(a, documents)), Resource.Id.txt_name));
            var services = new List<AdditionalService>
            {
                new AdditionalService { Company = CompanyType.Claro, AdditionalServicesType = AdditionalServicesTypes.Internet },
                new AdditionalService { Company = CompanyType.TigoUne, AdditionalServicesType = AdditionalServicesTypes.CableTv },
            };
            Assert.Equal(new[] { "Claro Internet", "TigoUne CableTv" }, Rows(app, List(app, a => new AdditionalServiceAdapter(a, services)), Resource.Id.lbTitle));
            var properties = new List<Property>
            {
                new Property { Code = "A-101", Ph = new Ph { Name = "Los Pinos" } },
                new Property { Code = "B-7", Ph = new Ph { Name = "El Lago" } },
            };
            Assert.Equal(new[] { "Los Pinos (A-101)", "El Lago (B-7)" }, Rows(app, List(app, a => new OwnerPropertyAdapter(a, properties)), Resource.Id.txtPhItem));
        }

        [Fact]
        public async Task AdministratorPhRowsInFullAndShortForm()
        {
            var ph = new { Messages = new[] { Mail("Asamblea", Luis, To(TestData.Ana(), false)), Mail("Agua", Luis, To(TestData.Ana(), true)), Mail("Gas", Luis, To(Luis, false)) } };
            await using var app = await Screen(ph);
            var phs = new List<Ph> { new Ph { Name = "Los Pinos", ParkingSpotsQuantity = 40, PropertyQuantiy = 120 }, new Ph { Name = "El Lago" } };
            var full = List(app, a => new AdministratorPhAdapter(a, phs));
            Assert.Equal(new[] { "Los Pinos", "El Lago" }, Rows(app, full, Resource.Id.tesxtConsultingAdminPh));
            Assert.Equal(new[] { "Parqueaderos 40", "Parqueaderos 0" }, Rows(app, full, Resource.Id.numTotalParkings));
            Assert.Equal(new[] { "Inmuebles 120", "Inmuebles 0" }, Rows(app, full, Resource.Id.numTotalProperties));

            var list = List(app, a => new AdministratorPhAdapter(a, phs, true));
            Assert.Equal(new[] { "0", "0" }, Rows(app, list, Resource.Id.numUnreadMessage));
            // the rows are drawn again once the messages have come, with nothing else done
            app.Device.WaitUntil(() => Rows(app, list, Resource.Id.numUnreadMessage).SequenceEqual(new[] { "1", "1" }), 3000);
        }

        [Fact]
        public async Task BinnacleRowsNameTypesAndServicesAndColourStates()
        {
            await using var app = await Screen();
            var guard = new Guard { Name = "Pablo" };
            var date = new DateTime(2026, 3, 4, 10, 30, 0);
            GuardRequest Request(GuardRequestTypes type, GuardRequestServices service, GuardRequestStates state)
                => new GuardRequest { RequestType = type, Service = service, State = state, Guard = guard, DateRequest = date };
            var requests = new List<GuardRequest>
            {
                Request(GuardRequestTypes.Call, GuardRequestServices.CallVisitor, GuardRequestStates.New),
                Request(GuardRequestTypes.Mailing, GuardRequestServices.MailingPackage, GuardRequestStates.Pending),
                Request(GuardRequestTypes.Billing, GuardRequestServices.BillingWater, GuardRequestStates.Sent),
                Request(GuardRequestTypes.Alert, GuardRequestServices.AlertGasLeak, GuardRequestStates.Delivered),
                Request(GuardRequestTypes.Emergency, GuardRequestServices.AlertEmergencyNumber, GuardRequestStates.Cancelled),
                Request(GuardRequestTypes.Call, GuardRequestServices.CallDelivery, GuardRequestStates.Accepted),
            };
            var list = List(app, a => new BinnacleItemAdapter(a, requests));
            Assert.Equal(new[] { "Citófono", "Correspondencia", "Facturas", "Alertas", "", "Citófono" }.Select(t => t + " - Pablo-" + date).ToArray(), Rows(app, list, Resource.Id.tvTitle));
            Assert.Equal(new[] { "Visitante", "Paquete", "Acueducto", "Fuga de gas", "", "Domicilio" }, Rows(app, list, Resource.Id.tvContent));
            Assert.Equal(new[] { "@color/BlueLight", "@color/BlueLight", "@color/VioletLight", "@color/VioletLight", "@color/VioletLight", null },
                Rows(app, list, Resource.Id.frame, v => v.Background));
        }

        [Fact]
        public async Task QuestionRowsColourTheirBarByState()
        {
            await using var app = await Screen();
            var questions = new[] { ConsultingQuestionStates.Open, ConsultingQuestionStates.IncompleteAnswer, ConsultingQuestionStates.Answered, ConsultingQuestionStates.Closed }
                .Select(s => new ConsultingQuestion { State = s, Question = "¿" + s + "?", Date = new DateTime(2026, 1, 2), ConsultingProfession = new ConsultingProfession { Name = "Derecho" } }).ToList();
            var admin = List(app, a => new ConsultingAdminQuestionAdapter(a, questions));
            var consultant = List(app, a => new ConsultingConsultantQuestionAdapter(a, questions));
            Assert.Equal(Enumerable.Repeat("Derecho", 4), Rows(app, admin, Resource.Id.txtLastQuestionConsultingProffesion));
            Assert.Equal("¿Open? " + new DateTime(2026, 1, 2), Rows(app, consultant, Resource.Id.txtMostRecentQuestion)[0]);
            Assert.Equal(new[] { "@drawable/bg_green_gradient", "@drawable/bg_green_gradient", "@drawable/bg_red_gradient", "@drawable/bg_transparent" },
                Rows(app, admin, Resource.Id.bar, v => v.Background));
            Assert.Equal(new[] { "@drawable/bg_red_gradient", "@drawable/bg_red_gradient", "@drawable/bg_green_gradient", "@drawable/bg_transparent" },
                Rows(app, consultant, Resource.Id.bar, v => v.Background));
        }

        [Fact]
        public async Task HomeContentRowsAlternateLayoutsAndTakeTheCategoryColour()
        {
            await using var app = await Screen();
            var category = new ContentCategory { Name = "Seguridad", Color = "#1E88E5", IconUrl = "http://127.0.0.1/icon.png", MediaUrl = "http://127.0.0.1/media.png" };
            Content Item(ContentTypes type, string thumbnail) => new Content
            {
                ContentType = type, ThumbnailUrl = thumbnail, ContentCategory = category, Title = type.ToString(), Abstract = "Resumen", Date = new DateTime(2026, 5, 7),
            };
            var contents = new List<Content> { Item(ContentTypes.News, null), Item(ContentTypes.Clip, "http://127.0.0.1/thumb.png"), Item(ContentTypes.Ad, null), Item(ContentTypes.Managment, null) };
            var list = List(app, a => new HomeContentAdapter((AppCompatActivity)a, contents));
            Assert.Equal(new[] { "NOTICIAS | Seguridad", "CLIP | Seguridad", "PAUTA | Seguridad", "GESTIÓN | Seguridad" }, Rows(app, list, Resource.Id.txtSubTitleTypeContent));
            Assert.Equal(Enumerable.Repeat("07.05.2026", 4), Rows(app, list, Resource.Id.txtPublicationDate));
            Assert.Equal(Enumerable.Repeat("Por:AnaRuiz", 4), Rows(app, list, Resource.Id.txtAuthor));
            Assert.Equal(Enumerable.Repeat("#FF1E88E5", 4), Rows(app, list, Resource.Id.txtTitleContent, v => ((TextView)v).TextColor));
            Assert.Equal(new[] { "http://127.0.0.1/icon.png", "http://127.0.0.1/thumb.png", "http://127.0.0.1/icon.png", "http://127.0.0.1/media.png" },
                Rows(app, list, Resource.Id.imgCategorieBackground, v => ((ImageView)v).ImageUrl));
            Assert.Equal(new[] { null, "http://127.0.0.1/icon.png", null, "http://127.0.0.1/icon.png" }, Rows(app, list, Resource.Id.imgLogo, v => (v as ImageView)?.ImageUrl));
            Assert.Equal(new[] { "#FF1E88E5", null, "#FF1E88E5", null }, Rows(app, list, Resource.Id.frmBackgrounColor, v => v?.Background));
        }

        [Fact]
        public async Task MessageRowsMarkWhatTheUserHasNotRead()
        {
            await using var app = await Screen();
            var unread = Mail("Asamblea", Luis, To(TestData.Ana(), false));
            var read = Mail("Agua", Luis, To(TestData.Ana(), true));
            unread.ChildrenMessages = new List<Message> { Mail("Re: Asamblea", TestData.Ana(), To(Luis, false)), Mail("Re: Re: Asamblea", Luis, To(TestData.Ana(), false)) };
            var inbox = List(app, a => new MessagingInboxItemAdapter(a, new List<Message> { unread, read }));
            Assert.Equal(new[] { "Luis Gómez", "Luis Gómez" }, Rows(app, inbox, Resource.Id.txtSenderMessage));
            Assert.Equal(new[] { "Asamblea", "Agua" }, Rows(app, inbox, Resource.Id.txtSubjectMessage));
            Assert.Equal(new[] { "@drawable/bg_red_gradient", "@drawable/bg_transparent" }, Rows(app, inbox, Resource.Id.bar, v => v.Background));

            var threads = Show(app, new ExpandableListView(app.Device.Top), (list, top) => list.SetAdapter(new MessagingExpandableAdapter(top, new List<Message> { unread, read })));
            app.Device.Expand(threads, 0);
            Assert.Equal(new[] { "Asamblea", "Re: Asamblea", "Re: Re: Asamblea", "Agua" }, Rows(app, threads, Resource.Id.txtSubject));
            Assert.Equal(new[] { "Luis", "Ana", "Luis", "Luis" }, Rows(app, threads, Resource.Id.txtToUserName));
            var unreadMark = "@color/icons_text_color_message_unread";
            var readMark = "@color/icons_text_color_message_read";
            Assert.Equal(new[] { unreadMark, readMark, unreadMark, readMark }, Rows(app, threads, Resource.Id.lytmessagesmiddle, v => v.Background));
        }
    }
}
