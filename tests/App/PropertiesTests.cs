/*
 * Exercises the property screen, which sorts one property's residents, vehicles, pets and
 * additional services into nine expandable lists, each with an inline edit form. Data seeds two
 * items per list, plus a resident on another property that must appear nowhere. Open starts the
 * screen, and Loaded waits for a fresh screen instance, because every edit or delete reopens it.
 * Form and First expand groups and return the child row that holds the form, and Edit and Delete
 * tap its buttons and check the last toast. Server polls the test server until the change shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using Soldera.Droid;
using Soldera.Droid.Activities.Propertie;
using Soldera.Models.Phs;
using Soldera.Models.Requests;
using Soldera.SA.PHSA;
using Xunit;

namespace Soldera.Tests.App
{
    /// <summary>PropertiesActivity and the nine expandable adapters that edit and delete.</summary>
    public class PropertiesTests
    {
        /// <summary>
        /// The property every seeded item belongs to; only items on it should show up on the
        /// screen.
        /// </summary>
        static readonly Property Home = new Property { PropertyId = 1, Code = "A-101" };

        /// <summary>
        /// Seeds a resident with surname "Ruiz", document and phone made from its id; only id 1 is
        /// linked to the TestData.Ana() user.
        /// </summary>
        static Resident Person(long id, string name, int age, GenderType gender, bool maid = false) => new Resident
        {
            ResidentId = id, Name = name, Surname = "Ruiz", Age = age, GenderType = gender, IsMaid = maid, Document = "10" + id, Phone = "300" + id,
            Property = Home, User = id == 1 ? TestData.Ana() : null,
        };

        static Vehicle Car(long id, string plates, VehicleTypes type) => new Vehicle
        {
            VehicleId = id, Plates = plates, Brand = "Marca", Model = 2020, Color = "Rojo", vehicleTypes = type, Service = ServiceType.Private,
            Gas = GasType.Gas, Capacity = 4, property = Home,
        };

        /// <summary>
        /// Ages and flags are chosen to hit each list: the maid flag places the 16-year-old among
        /// maids, not children; ages 10 and 17 go to children, 60 and 70 to old adults, and 30 and
        /// 35 to adults.
        /// </summary>
        static object Data() => TestData.Data(new
        {
            Properties = new[] { Home, new Property { PropertyId = 2, Code = "B-202" } },
            Residents = new[]
            {
                Person(2, "Pedro", 30, GenderType.Male), Person(1, "Ana", 35, GenderType.Female),
                Person(3, "Rosa", 40, GenderType.Female, true), Person(4, "Carmen", 16, GenderType.Female, true),
                Person(5, "Luis", 10, GenderType.Male), Person(6, "Sara", 17, GenderType.Female),
                Person(7, "Jorge", 70, GenderType.Male), Person(8, "Elena", 60, GenderType.Female),
                new Resident { ResidentId = 9, Name = "Otro", Age = 20, Property = new Property { PropertyId = 2 } },
            },
            Vehicles = new[]
            {
                Car(1, "ABC123", VehicleTypes.Automovil), Car(2, "DEF456", VehicleTypes.Bus),
                Car(3, "BICI1", VehicleTypes.Bicicleta), Car(4, "BICI2", VehicleTypes.Bicicleta),
                Car(5, "MOT11A", VehicleTypes.Moto), Car(6, "MOT22B", VehicleTypes.Moto),
            },
            Pets = new[]
            {
                new Pet { PetId = 1, Name = "Firulais", Breed = "Criollo", PetType = PetTypes.Dog, property = Home },
                new Pet { PetId = 2, Name = "Misu", Breed = "Siamés", PetType = PetTypes.Cat, property = Home },
            },
            AdditionalServices = new[]
            {
                new AdditionalService { AdditionalServiceId = 1, Company = CompanyType.Claro, AdditionalServicesType = AdditionalServicesTypes.Internet, properties = new List<Property> { Home } },
                new AdditionalService { AdditionalServiceId = 2, Company = CompanyType.Movistar, AdditionalServicesType = AdditionalServicesTypes.CableTv, properties = new List<Property> { Home } },
            },
        });

        static async Task<AppHost> Open()
        {
            var app = await AppHost.StartAsync(Data());
            SolderaApp.currentUser = TestData.Ana();
            app.Device.Start("PropertiesActivity");
            // Passing null means any PropertiesActivity counts, since there is no earlier screen
            // to tell apart.
            Loaded(app, null);
            return app;
        }

        /// <summary>Waits for a property screen other than the one given, with its lists filled.</summary>
        static void Loaded(AppHost app, object previous)
        {
            // A screen counts as loaded only when it is a different instance from the previous one
            // and lvAdditionalServices already has rows; that list serves as the signal that the
            // data arrived.
            app.Device.WaitUntil(() => app.Device.Top is PropertiesActivity top && top != previous
                && top.FindViewById<ExpandableListView>(Resource.Id.lvAdditionalServices).ChildCount > 0);
        }

        static string[] Titles(AppHost app, int list, int titleId)
        {
            // Reads the views on the device's thread through Run and keeps only rows that contain
            // the title view, so an expanded form row without it is skipped.
            return app.Device.Run(() =>
            {
                var view = app.Device.Top.FindViewById<ExpandableListView>(list);
                return Enumerable.Range(0, view.ChildCount).Select(i => view.GetChildAt(i).FindViewById<TextView>(titleId)?.Text).Where(t => t != null).ToArray();
            });
        }

        /// <summary>Expands a group and gives back its form (the child row under it).</summary>
        static View Form(AppHost app, int list, int group)
        {
            var view = app.View<ExpandableListView>(list);
            // Expanding places the form right under its group, at index group + 1; this holds only
            // while every earlier group is collapsed.
            app.Device.Expand(view, group);
            return app.Device.Run(() => view.GetChildAt(group + 1));
        }

        /// <summary>Expands the first two groups and gives back the first one's form, drawn before the other.</summary>
        static View First(AppHost app, int list)
        {
            // Group 1 is expanded first on purpose: its form lands at index 2. Expanding group 0
            // afterwards puts group 0's form at index 1, which is returned. The other order would
            // make Form read index 2 for group 1, by then group 1's header.
            Form(app, list, 1);
            return Form(app, list, 0);
        }

        /// <summary>
        /// Looks the view up on the device's thread, like every other view access here.
        /// </summary>
        static T In<T>(AppHost app, View form, int id) where T : View => app.Device.Run(() => form.FindViewById<T>(id));

        /// <summary>Taps the edit button; the adapter shows its toast and reopens the screen.</summary>
        static void Edit(AppHost app, View form, int button, string toast)
        {
            // The current screen is kept so Loaded can wait for the replacement the adapter opens
            // after saving.
            var screen = app.Device.Top;
            app.Device.Tap(In<ImageButton>(app, form, button));
            Loaded(app, screen);
            // Toast texts are compared exactly, so case and spacing must match the adapter's text.
            Assert.Equal(toast, app.Device.Toasts.Last());
        }

        /// <summary>Taps delete on the first of two forms, confirms with "Eliminar", and waits for the reopened screen.</summary>
        static void Delete(AppHost app, int list, int button, string toast)
        {
            var form = First(app, list);
            var screen = app.Device.Top;
            app.Device.Tap(In<ImageButton>(app, form, button));
            // Delete first asks for confirmation; pressing "Eliminar" lets it go ahead.
            app.Device.Press("Eliminar");
            Loaded(app, screen);
            Assert.Equal(toast, app.Device.Toasts.Last());
        }

        /// <summary>
        /// Polls the server up to 100 times, 50 ms apart (about 5 seconds), because the app saves
        /// in the background. A failed response is handed to the check as default(T), null for
        /// these model types, which lets a check of r == null confirm a deletion. The response's
        /// Result is returned when the check passes, and a TimeoutException is thrown when it never
        /// does.
        /// </summary>
        static async Task<T> Server<T>(Func<Task<APIResponse<T>>> find, Func<T, bool> done)
        {
            for (int i = 0; i < 100; i++)
            {
                var response = await find();
                if (done(response.Successful ? response.Result : default(T))) return response.Result;
                await Task.Delay(50);
            }
            throw new TimeoutException("The server did not get the change");
        }

        /// <summary>
        /// Fetches the resident by id from the test server, with 1 as the first argument as in the
        /// other lookups.
        /// </summary>
        static Task<Resident> ResidentOnServer(AppHost app, long id, Func<Resident, bool> done)
            => Server(() => new ResidentsServiceAccess(app.Server.Url).FindResident(1, id), done);

        static Task<Vehicle> VehicleOnServer(AppHost app, long id, Func<Vehicle, bool> done)
            => Server(() => new VehicleServiceAccess(app.Server.Url).FindVehicle(1, id), done);

        [Fact]
        public async Task ScreenPutsEachResidentAndVehicleInItsList()
        {
            await using var app = await Open();
            // Each list's titles come in seed order, and the resident from property 2 appears in
            // none of them.
            Assert.Equal(new[] { "Rosa Ruiz", "Carmen Ruiz" }, Titles(app, Resource.Id.lvMaids, Resource.Id.txt_name));
            Assert.Equal(new[] { "Luis Ruiz", "Sara Ruiz" }, Titles(app, Resource.Id.lvChildren, Resource.Id.itemchildContactname));
            Assert.Equal(new[] { "Jorge Ruiz", "Elena Ruiz" }, Titles(app, Resource.Id.lvOldAdults, Resource.Id.headerOldAdult));
            Assert.Equal(new[] { "Pedro Ruiz", "Ana Ruiz" }, Titles(app, Resource.Id.lvAdults, Resource.Id.lbNames));
            Assert.Equal(new[] { "BICI1", "BICI2" }, Titles(app, Resource.Id.lvBikes, Resource.Id.lbTitle));
            Assert.Equal(new[] { "MOT11A", "MOT22B" }, Titles(app, Resource.Id.lvMotorBikes, Resource.Id.itembikePlate));
            Assert.Equal(new[] { "ABC123", "DEF456" }, Titles(app, Resource.Id.lvVehicles, Resource.Id.petHeader));
            Assert.Equal(new[] { "Firulais", "Misu" }, Titles(app, Resource.Id.lvPets, Resource.Id.petHeader));
            // An additional service's title joins its company and its service type with a space.
            Assert.Equal(new[] { "Claro Internet", "Movistar CableTv" }, Titles(app, Resource.Id.lvAdditionalServices, Resource.Id.lbTitle));
        }

        [Fact]
        public async Task MaidsAreEditedAndDeleted()
        {
            await using var app = await Open();
            var form = First(app, Resource.Id.lvMaids);
            Assert.Equal("40", In<EditText>(app, form, Resource.Id.maidAge).Text);
            // Gender spinner positions, as these tests show: Male 0, Female 1, Other 2; this maid
            // is female, so 1 is selected.
            Assert.Equal(1, In<Spinner>(app, form, Resource.Id.spinnermaid).SelectedItemPosition);
            app.Device.Type(In<EditText>(app, form, Resource.Id.maidName), "Rosa María");
            app.Device.Select(In<Spinner>(app, form, Resource.Id.spinnermaid), 2);
            Edit(app, form, Resource.Id.btnMaidEdit, "Se edito el residente");
            // Both the typed name and the spinner choice (position 2, Other) must reach the
            // server.
            await ResidentOnServer(app, 3, r => r.Name == "Rosa María" && r.GenderType == GenderType.Other);

            Delete(app, Resource.Id.lvMaids, Resource.Id.btnMaidDelete, "Se elimino el residente");
            // A null result, from a failed lookup, shows the resident is gone from the server.
            await ResidentOnServer(app, 3, r => r == null);
            // After the delete the reopened screen lists only the remaining maid.
            Assert.Equal(new[] { "Carmen Ruiz" }, Titles(app, Resource.Id.lvMaids, Resource.Id.txt_name));
        }

        [Fact]
        public async Task ChildrenAreEditedAndDeleted()
        {
            await using var app = await Open();
            var form = First(app, Resource.Id.lvChildren);
            Assert.Equal(0, In<Spinner>(app, form, Resource.Id.spinnerChildren).SelectedItemPosition);
            app.Device.Type(In<EditText>(app, form, Resource.Id.editPhone), "311");
            app.Device.Select(In<Spinner>(app, form, Resource.Id.spinnerChildren), 1);
            Edit(app, form, Resource.Id.btnChildEdit, "Se edito el residente");
            // The untouched age must stay 10, so an edit sends the whole form and not only the
            // changed fields; spinner position 1 maps to Female.
            await ResidentOnServer(app, 5, r => r.Phone == "311" && r.GenderType == GenderType.Female && r.Age == 10);

            Delete(app, Resource.Id.lvChildren, Resource.Id.btnChildDelete, "Se elimino el residente");
            await ResidentOnServer(app, 5, r => r == null);
            Assert.Equal(new[] { "Sara Ruiz" }, Titles(app, Resource.Id.lvChildren, Resource.Id.itemchildContactname));
        }

        [Fact]
        public async Task OldAdultsAreEditedAndDeleted()
        {
            await using var app = await Open();
            var form = First(app, Resource.Id.lvOldAdults);
            // Only the age and the gender spinner change; the edit must carry both.
            app.Device.Type(In<EditText>(app, form, Resource.Id.txtAgeOldAdult), "71");
            app.Device.Select(In<Spinner>(app, form, Resource.Id.spinnerGenderType), 2);
            Edit(app, form, Resource.Id.btnEditResident, "Se edito el residente");
            await ResidentOnServer(app, 7, r => r.Age == 71 && r.GenderType == GenderType.Other);

            Delete(app, Resource.Id.lvOldAdults, Resource.Id.btnDeleteResident, "Se elimino el residente");
            await ResidentOnServer(app, 7, r => r == null);
            Assert.Equal(new[] { "Elena Ruiz" }, Titles(app, Resource.Id.lvOldAdults, Resource.Id.headerOldAdult));
        }

        [Fact]
        public async Task AdultsAreEditedAndDeleted()
        {
            await using var app = await Open();
            var form = First(app, Resource.Id.lvAdults);
            // The form opens filled with the first adult in seed order.
            Assert.Equal("Pedro", In<EditText>(app, form, Resource.Id.tNameA).Text);
            app.Device.Type(In<EditText>(app, form, Resource.Id.tDocumentA), "999");
            app.Device.Select(In<Spinner>(app, form, Resource.Id.sGenderA), 2);
            Edit(app, form, Resource.Id.btNameE, "Se edito el residente");
            await ResidentOnServer(app, 2, r => r.Document == "999" && r.GenderType == GenderType.Other);

            Delete(app, Resource.Id.lvAdults, Resource.Id.btDeleteE, "Se elimino el residente");
            await ResidentOnServer(app, 2, r => r == null);
            Assert.Equal(new[] { "Ana Ruiz" }, Titles(app, Resource.Id.lvAdults, Resource.Id.lbNames));
        }

        [Fact]
        public async Task BikesAreEditedAndDeleted()
        {
            await using var app = await Open();
            var form = First(app, Resource.Id.lvBikes);
            app.Device.Type(In<EditText>(app, form, Resource.Id.ColorE), "Azul");
            app.Device.Type(In<EditText>(app, form, Resource.Id.ModelE), "2021");
            Edit(app, form, Resource.Id.ModifyButtonE, "Se edito la bicicleta");
            await VehicleOnServer(app, 3, v => v.Color == "Azul" && v.Model == 2021);

            Delete(app, Resource.Id.lvBikes, Resource.Id.DeleteButtonE, "Se elimino la bicicleta");
            await VehicleOnServer(app, 3, v => v == null);
            Assert.Equal(new[] { "BICI2" }, Titles(app, Resource.Id.lvBikes, Resource.Id.lbTitle));
        }

        [Fact]
        public async Task MotorBikesAreEditedAndDeleted()
        {
            await using var app = await Open();
            var form = First(app, Resource.Id.lvMotorBikes);
            // On the motorcycle form, Private sits at position 1 and the seeded Gas at 3; position
            // 0 is Public and 2 is Electric.
            Assert.Equal(1, In<Spinner>(app, form, Resource.Id.spinnerServiceType).SelectedItemPosition);
            Assert.Equal(3, In<Spinner>(app, form, Resource.Id.spinnerGasType).SelectedItemPosition);
            app.Device.Type(In<EditText>(app, form, Resource.Id.editCapacity), "2");
            app.Device.Select(In<Spinner>(app, form, Resource.Id.spinnerServiceType), 0);
            app.Device.Select(In<Spinner>(app, form, Resource.Id.spinnerGasType), 2);
            Edit(app, form, Resource.Id.btnEditCar, "Se edito la moto");
            await VehicleOnServer(app, 5, v => v.Capacity == 2 && v.Service == ServiceType.Public && v.Gas == GasType.Electric);

            // The expected delete toast uses a capital "E", matching what this adapter shows.
            Delete(app, Resource.Id.lvMotorBikes, Resource.Id.btnDeleteCar, "Se Elimino la moto");
            await VehicleOnServer(app, 5, v => v == null);
            Assert.Equal(new[] { "MOT22B" }, Titles(app, Resource.Id.lvMotorBikes, Resource.Id.itembikePlate));
        }

        [Fact]
        public async Task VehiclesAreEditedAndDeleted()
        {
            await using var app = await Open();
            var form = First(app, Resource.Id.lvVehicles);
            // An Automovil is at position 0 of the vehicle type spinner; 3 is Camioneta, and on
            // this form's gas spinner 4 is ACPM.
            Assert.Equal(0, In<Spinner>(app, form, Resource.Id.spinnerVehicle).SelectedItemPosition);
            app.Device.Type(In<EditText>(app, form, Resource.Id.textEnginerVehicle), "V8");
            app.Device.Select(In<Spinner>(app, form, Resource.Id.spinnerVehicle), 3);
            app.Device.Select(In<Spinner>(app, form, Resource.Id.spinnerService), 0);
            app.Device.Select(In<Spinner>(app, form, Resource.Id.spinnerGasVehicle), 4);
            // The expected toast ends with a space, because the comparison is exact.
            Edit(app, form, Resource.Id.editVehicleBtn, "Se edito el vehículo ");
            await VehicleOnServer(app, 1, v => v.Engine == "V8" && v.vehicleTypes == VehicleTypes.Camioneta && v.Service == ServiceType.Public && v.Gas == GasType.ACPM);

            Delete(app, Resource.Id.lvVehicles, Resource.Id.deleteVehicleBtn, "Se elimino el vehiculo");
            await VehicleOnServer(app, 1, v => v == null);
            Assert.Equal(new[] { "DEF456" }, Titles(app, Resource.Id.lvVehicles, Resource.Id.petHeader));
        }

        [Fact]
        public async Task PetsAreEditedAndDeleted()
        {
            await using var app = await Open();
            var form = First(app, Resource.Id.lvPets);
            // The seeded Dog sits at position 4 of the pet type spinner; position 5 maps to
            // PetTypes.Rodents.
            Assert.Equal(4, In<Spinner>(app, form, Resource.Id.spinnerUpPet).SelectedItemPosition);
            app.Device.Type(In<EditText>(app, form, Resource.Id.textBreedPet), "Labrador");
            app.Device.Select(In<Spinner>(app, form, Resource.Id.spinnerUpPet), 5);
            Edit(app, form, Resource.Id.petEditButton, "Se edito la mascota");
            await Server(() => new PetsServiceAccess(app.Server.Url).FindPet(1, 1), p => p.Breed == "Labrador" && p.PetType == PetTypes.Rodents);

            Delete(app, Resource.Id.lvPets, Resource.Id.petDeleteButton, "Se elimino la mascota");
            await Server(() => new PetsServiceAccess(app.Server.Url).FindPet(1, 1), p => p == null);
            Assert.Equal(new[] { "Misu" }, Titles(app, Resource.Id.lvPets, Resource.Id.petHeader));
        }

        [Fact]
        public async Task AdditionalServicesAreEdited()
        {
            await using var app = await Open();
            var form = First(app, Resource.Id.lvAdditionalServices);
            // The seeded Internet service sits at position 1 of the type spinner and its company
            // at 0; positions 2 and 4 must map to the values asserted below.
            Assert.Equal(1, In<Spinner>(app, form, Resource.Id.typeSpiner).SelectedItemPosition);
            Assert.Equal(0, In<Spinner>(app, form, Resource.Id.spCompanyAS).SelectedItemPosition);
            app.Device.Select(In<Spinner>(app, form, Resource.Id.typeSpiner), 2);
            app.Device.Select(In<Spinner>(app, form, Resource.Id.spCompanyAS), 4);
            Edit(app, form, Resource.Id.btEditAS, "Se edito el servicio");
            await Server(() => new AdditionalServicesServiceAccess(app.Server.Url).FindAdditionalService(1, 1),
                s => s.AdditionalServicesType == AdditionalServicesTypes.InternetTv && s.Company == CompanyType.TigoUne);
        }

        /// <summary>
        /// Runs once for each of the nine lists, with its edit button.
        /// </summary>
        [Theory]
        [InlineData(Resource.Id.lvMaids, Resource.Id.btnMaidEdit)]
        [InlineData(Resource.Id.lvChildren, Resource.Id.btnChildEdit)]
        [InlineData(Resource.Id.lvOldAdults, Resource.Id.btnEditResident)]
        [InlineData(Resource.Id.lvAdults, Resource.Id.btNameE)]
        [InlineData(Resource.Id.lvBikes, Resource.Id.ModifyButtonE)]
        [InlineData(Resource.Id.lvMotorBikes, Resource.Id.btnEditCar)]
        [InlineData(Resource.Id.lvVehicles, Resource.Id.editVehicleBtn)]
        [InlineData(Resource.Id.lvPets, Resource.Id.petEditButton)]
        [InlineData(Resource.Id.lvAdditionalServices, Resource.Id.btEditAS)]
        public async Task AnEditTheServerDoesNotTakeIsNotShownAsSaved(int list, int button)
        {
            await using var app = await Open();
            // Only group 0 is expanded, so its form is at index 1.
            var form = Form(app, list, 0);
            var screen = app.Device.Top;
            // Sends the app's PH calls to a path on the test server that is not served, so the
            // save fails while the screen stays loaded.
            SolderaApp.PHAPIURL = app.Server.Url + "/gone";
            app.Device.Tap(In<ImageButton>(app, form, button));
            // A fixed wait gives a wrong toast or a reopened screen time to appear before the
            // assertions check that neither did.
            await Task.Delay(500);
            Assert.Empty(app.Device.Toasts);
            // The same screen instance stays on top, so no reload followed the failed save.
            Assert.Same(screen, app.Device.Top);
        }

        /// <summary>
        /// Covers the seven forms that have a numeric field; each gets its own validation message.
        /// </summary>
        [Theory]
        [InlineData(Resource.Id.lvMaids, Resource.Id.maidAge, Resource.Id.btnMaidEdit, "La edad debe ser un número")]
        [InlineData(Resource.Id.lvChildren, Resource.Id.editAge, Resource.Id.btnChildEdit, "La edad debe ser un número")]
        [InlineData(Resource.Id.lvOldAdults, Resource.Id.txtAgeOldAdult, Resource.Id.btnEditResident, "La edad debe ser un número")]
        [InlineData(Resource.Id.lvAdults, Resource.Id.tAgeA, Resource.Id.btNameE, "La edad debe ser un número")]
        [InlineData(Resource.Id.lvBikes, Resource.Id.ModelE, Resource.Id.ModifyButtonE, "El modelo debe ser un número")]
        [InlineData(Resource.Id.lvMotorBikes, Resource.Id.editCapacity, Resource.Id.btnEditCar, "El modelo y la capacidad deben ser números")]
        [InlineData(Resource.Id.lvVehicles, Resource.Id.textModelVehicle, Resource.Id.editVehicleBtn, "El modelo y la capacidad deben ser números")]
        public async Task AFormWithoutItsNumberIsNotSent(int list, int field, int button, string message)
        {
            await using var app = await Open();
            var form = Form(app, list, 0);
            // Clearing the numeric field makes it fail number parsing, which validation must catch
            // before anything is sent.
            app.Device.Type(In<EditText>(app, form, field), "");
            app.Device.Tap(In<ImageButton>(app, form, button));
            // The toasts are read right after the tap with no wait, and exactly one message is
            // expected.
            Assert.Equal(new[] { message }, app.Device.Toasts);
            // Validation must stop the empty number without letting the app crash.
            Assert.Null(app.Device.Crash);
        }
    }
}
