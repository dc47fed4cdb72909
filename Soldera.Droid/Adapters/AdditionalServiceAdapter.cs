/*
 * Binds a list of additional services to a plain list view, one row per service. Each row shows
 * the company and the service type separated by a space. Count and every row read the caller's
 * list directly by position, so the rows follow whatever that list holds when the view asks for
 * them.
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
    class AdditionalServiceAdapter : BaseAdapter
    {
        List<AdditionalService> lsAdditionalServices;
        private Activity _activity;

        public AdditionalServiceAdapter(Activity activity, List<AdditionalService> additionals)
        {
            _activity = activity;
            lsAdditionalServices = additionals;
        }

        /// <summary>
        /// No item object is handed out; rows are reached only by position into the list.
        /// </summary>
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
            // A fresh row layout is inflated on every call and convertView is not reused.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.List, parent, false);
            var p = lsAdditionalServices[position];
            // Enum names are shown as they are, for example "DirecTv CableTv".
            view.FindViewById<TextView>(Resource.Id.lbTitle).Text = string.Format("{0} {1}", p.Company, p.AdditionalServicesType);
            return view;
        }

        public override int Count { get { return lsAdditionalServices.Count; } }
    }

    class AdditionalServiceAdapterViewHolder : Java.Lang.Object
    {
    }
}
