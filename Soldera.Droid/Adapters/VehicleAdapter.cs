/*
 * Feeds a list view with one row per vehicle, showing only its plates in the pet header layout's
 * text view. Each GetView call inflates a new row and reads from the caller's list, which also
 * sets Count.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Soldera.Models.Phs;
using System.Collections.Generic;

namespace Soldera.Droid.Adapters
{
    public class VehicleAdapter : BaseAdapter
    {
        private List<Vehicle> lsVehicle;
        Activity _activity;


        public VehicleAdapter(Activity activity, List<Vehicle> vehicles)
        {
            _activity = activity;
            this.lsVehicle = vehicles;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            // Every row reports ID 0 and GetItem returns no object, so the position is the only
            // way back to the vehicle.
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.PetHeader, parent, false);
            Vehicle vehicle = lsVehicle[position];
            TextView txtPlates = view.FindViewById<TextView>(Resource.Id.petHeader);
            // string.Format turns a null Plates value into an empty string instead of failing.
            txtPlates.Text = string.Format("{0}", vehicle.Plates);
            return view;
        }

        public override int Count
        {
            get
            {
                return lsVehicle.Count;
            }
        }
    }

    class VehicleAdapterViewHolder : Java.Lang.Object
    {
    }
}
