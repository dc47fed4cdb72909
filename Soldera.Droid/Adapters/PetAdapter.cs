/*
 * Shows each Pet as a header row holding its name, inflating a new Property_Pet view for every
 * position. GetItem returns null and every id is 0, so rows are known only by their position in
 * lstPets. Count follows the list passed to the constructor.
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
    class PetAdapter : BaseAdapter
    {
        List<Pet> lstPets;
        Activity _activity;
        public PetAdapter(Activity activity, List<Pet> pets)
        {
            _activity = activity;
            lstPets = pets;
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
            View v = _activity.LayoutInflater.Inflate(Resource.Layout.Property_Pet, parent, false);
            Pet pet = lstPets[position];
            var headerTitle = v.FindViewById<TextView>(Resource.Id.headerPet);
            // The format has one placeholder, so the header is the name alone, and a null name
            // shows as empty text.
            headerTitle.Text = string.Format("{0}", pet.Name);
            return v;
        }

        public override int Count
        {
            get
            {
                return lstPets.Count;
            }
        }
    }
    class PetAdapterViewHolder : Java.Lang.Object
    {
        public PetAdapterViewHolder()
        { }
    }
}
