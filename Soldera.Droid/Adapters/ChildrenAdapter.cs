/*
 * Binds child residents to a plain list, one row per resident, showing the name and surname in the
 * List3 layout's lbNamesc label. Rows are addressed only by position into the caller's list,
 * because GetItem and GetItemId return no data.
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
    class ChildrenAdapter : BaseAdapter
    {
        List<Resident> lstResidents;
        private Activity _activity;

        public ChildrenAdapter(Activity activity, List<Resident> residents)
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
            // Each call inflates a new List3 row rather than reusing convertView.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.List3, parent, false);
            var p = lstResidents[position];
            view.FindViewById<TextView>(Resource.Id.lbNamesc).Text = string.Format("{0} {1}", p.Name, p.Surname);
            return view;
        }

        public override int Count { get { return lstResidents.Count; } }
    }

    class ChildrenAdapterViewHolder : Java.Lang.Object
    {
    }
}
