/*
 * Binds residents to a plain list, one row per resident, showing the name and surname separated by
 * a space. GetItem and GetItemId return no data, so rows are addressed only by their position in
 * the caller's list.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Soldera.Models.Phs;
using Soldera.Droid.Activities.Propertie;

namespace Soldera.Droid.Adapters
{
    class AdultAdapter : BaseAdapter
    {
        List<Resident> lstResidents;
        private Activity _activity;

        public AdultAdapter(Activity activity, List<Resident> residents)
        {
            _activity = activity;
            lstResidents = residents;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Each call inflates a new List2 row and does not reuse convertView.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.List2, parent, false);
            var p = lstResidents[position];
            view.FindViewById<TextView>(Resource.Id.lbNames).Text = string.Format("{0} {1}", p.Name, p.Surname);
            return view;
        }

        public override int Count { get { return lstResidents.Count; } }
    }

    class AdultAdapterViewHolder : Java.Lang.Object
    {
    }
}
