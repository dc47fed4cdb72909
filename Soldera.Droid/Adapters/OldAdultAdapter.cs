/*
 * Shows each Resident as a header row with the name and surname separated by a space, inflating a
 * new Property_OldAdult view for every position. GetItem returns null and every row id is 0, so
 * rows are identified by position in lstResidents. Unlike the other list adapters here, it does
 * not override NotifyDataSetChanged.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Soldera.Models.Phs;

namespace Soldera.Droid.Adapters
{
    public class OldAdultAdapter : BaseAdapter
    {
        List<Resident> lstResidents;
        Activity _activity;
        public OldAdultAdapter(Activity activity, List<Resident> residents)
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
            View v = _activity.LayoutInflater.Inflate(Resource.Layout.Property_OldAdult, parent, false);
            Resident resident = lstResidents[position];
            var headerTitle = v.FindViewById<TextView>(Resource.Id.headerOldAdult);
            // A null name or surname formats as an empty string, so the header may start or end
            // with the space.
            headerTitle.Text = string.Format("{0} {1}", resident.Name, resident.Surname);
            return v;
        }

        public override int Count
        {
            get {
                return lstResidents.Count;
            }
        }
    }
    class ResidentsAdapterViewHolder : Java.Lang.Object
    {
        public ResidentsAdapterViewHolder() 
        { }
    }
}
