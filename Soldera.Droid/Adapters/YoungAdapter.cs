/*
 * Feeds a list view with one row per resident, showing the full name in the TmpMembersHeader
 * layout. Each GetView call inflates a new row and reads the resident at that position from the
 * caller's list, whose size is the row count.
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
    class YoungAdapter : BaseAdapter
    {
        private List<Resident> lstResidents;

        Activity _activity;


        public YoungAdapter(Activity activity, List<Resident> residents)
        {
            _activity = activity;
            this.lstResidents = residents;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            // The ID is always 0 and GetItem returns no object, so the position is the only way
            // back to the resident.
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.TmpMembersHeader, parent, false);
            Resident resident = lstResidents[position];
            TextView txtNames = view.FindViewById<TextView>(Resource.Id.tmpMembersHeader);
            // Name and surname are joined by one space: Name "A" and Surname "B" give "A B"; a
            // null part becomes empty, leaving the space.
            txtNames.Text = string.Format("{0} {1}", resident.Name, resident.Surname);
            return view;
        }

        public override int Count
        {
            get
            {
                return lstResidents.Count;
            }
        }
    }

    class YoungAdapterViewHolder : Java.Lang.Object
    {
    }
}
