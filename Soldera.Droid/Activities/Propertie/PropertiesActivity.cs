/*
 * Finds the user's property in the first Ph they reside in, then fetches that property's
 * residents, vehicles, pets and additional services. These are split across ten expandable lists,
 * each with its own adapter. Every call goes to PHAPIURL with the app secret as token. Items turns
 * a failed response into an empty list, so a failed group simply shows no rows. Only a missing
 * property stops the load, with a toast.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Soldera.Droid.Adapters;
using Soldera.Models.Phs;
using Soldera.Models.Requests;
using Soldera.SA.PHSA;

namespace Soldera.Droid.Activities.Propertie
{
    /// <summary>
    /// The signed-in user's property in their first Ph: its residents, vehicles, pets and
    /// additional services, each group in its own expandable list whose adapter edits and deletes.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.Main", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PropertiesActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Properties);

            // LoadProperty is async void, so OnCreate returns before any data arrives, and the
            // lists are filled when the awaits finish.
            LoadProperty();
        }

        private async void LoadProperty()
        {
            long phId = SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId;
            var propertyService = new PropertyServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };
            // PageSize 1 filtered by UserResident asks for a single property of this user, and
            // only the first result is used.
            var properties = Items(await propertyService.FindProperties(phId, new PropertiesPaginationQuery { Page = 1, PageSize = 1, UserResident = SolderaApp.currentUser.UserId }));
            if (properties.Count == 0)
            {
                Toast.MakeText(this, "No se pudo cargar el inmueble", ToastLength.Long).Show();
                return;
            }

            // One query filters all four lookups to this property, returning page 1 only with at
            // most 100 rows each.
            var query = new PropertiesPaginationQuery { Page = 1, PageSize = 100, PropertyId = properties[0].PropertyId };
            // The four requests run one after another, each awaited before the next starts.
            var residents = Items(await new ResidentsServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret }.FindResidents(phId, query));
            var vehicles = Items(await new VehicleServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret }.FindVehicles(phId, query));
            var pets = Items(await new PetsServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret }.FindPets(phId, query));
            var services = Items(await new AdditionalServicesServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret }.FindAdditionalServices(phId, query));

            // Residents who are not maids are then split by age. For example, 17 is a child, 60 is
            // an old adult and 59 is an adult.
            var family = residents.Where(r => !r.IsMaid).ToList();
            var children = family.Where(r => r.Age < 18).ToList();
            var oldAdults = family.Where(r => r.Age >= 60).ToList();
            FindViewById<ExpandableListView>(Resource.Id.lvMaids).SetAdapter(new MaidExpandableAdapter(this, residents.Where(r => r.IsMaid).ToList()));
            FindViewById<ExpandableListView>(Resource.Id.lvChildren).SetAdapter(new ChildrenExpandableAdapter(this, children));
            FindViewById<ExpandableListView>(Resource.Id.lvOldAdults).SetAdapter(new OldAdultExpandableAdapter(this, oldAdults));
            // Adults are the family minus both age lists, leaving ages 18 to 59. Except also drops
            // duplicate entries by equality.
            FindViewById<ExpandableListView>(Resource.Id.lvAdults).SetAdapter(new AdultExpandableAdapter(this, family.Except(children).Except(oldAdults).ToList()));

            FindViewById<ExpandableListView>(Resource.Id.lvBikes).SetAdapter(new BikeExpandableAdapter(this, vehicles.Where(v => v.vehicleTypes == VehicleTypes.Bicicleta).ToList()));
            FindViewById<ExpandableListView>(Resource.Id.lvMotorBikes).SetAdapter(new MotorBikeExpandableAdapter(this, vehicles.Where(v => v.vehicleTypes == VehicleTypes.Moto).ToList()));
            // Everything that is neither a bike nor a motorbike goes to this adapter, which
            // matches the four types its type spinner offers.
            FindViewById<ExpandableListView>(Resource.Id.lvVehicles).SetAdapter(new VehicleExpandableAdapter(this, vehicles.Where(v => v.vehicleTypes != VehicleTypes.Bicicleta && v.vehicleTypes != VehicleTypes.Moto).ToList()));

            FindViewById<ExpandableListView>(Resource.Id.lvPets).SetAdapter(new PetExpandableAdapter(this, pets));
            FindViewById<ExpandableListView>(Resource.Id.lvAdditionalServices).SetAdapter(new AdditionalServiceExpandableAdapter(this, services));
        }

        /// <summary>
        /// A failed response gives an empty list, so the adapter shows zero groups. On success the
        /// page's Results are copied into a new list.
        /// </summary>
        private static List<T> Items<T>(APIResponse<PagedResponse<T>> response)
        {
            return response.Successful ? response.Result.Results.ToList() : new List<T>();
        }
    }
}
