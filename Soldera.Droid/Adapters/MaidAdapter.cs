/*
 * Lists residents by full name, one row per entry of the list given to the constructor, inflating
 * a new row_maids view for each position.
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
    class MaidAdapter : BaseAdapter
    {
        private List<Resident> lstResidents;
        Activity _activity;

        public MaidAdapter(Activity activity, List<Resident> residents)
        {
            this._activity = activity;
            this.lstResidents = residents;
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
        /// <summary>
        /// Every row reports id 0 and GetItem gives null, so rows can only be told apart by their
        /// position.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }
        public override int Count
        {
            get
            {
                return lstResidents.Count;
            }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = _activity.LayoutInflater.Inflate(Resource.Layout.row_maids, parent, false);
            var item = lstResidents[position];
            var txtName = view.FindViewById<TextView>(Resource.Id.txt_name);
            // Name and surname are joined by one space; a null part formats as empty, so a missing
            // surname leaves a trailing space.
            txtName.Text = string.Format("{0} {1}", item.Name, item.Surname);
            return view;
        }

    }
    class MaidAdapterViewHolder : Java.Lang.Object
    {

    }
}
