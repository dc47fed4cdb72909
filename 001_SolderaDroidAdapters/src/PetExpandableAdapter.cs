using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Soldera.Droid.Activities.Propertie;
using Soldera.Models.Phs;
using Soldera.Models.Requests;
using Soldera.SA.PHSA;
using System;
using System.Collections.Generic;
using System.Linq;
using Soldera.Models.Security;
using Android.Support.V7.App;

namespace Soldera.Droid.Adapters
{
    /// <summary>
    /// Expandable list of pets: each pet is one group whose single child is an edit form with a
    /// type spinner, breed and name fields, and edit and delete buttons.
    /// </summary>
    class PetExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        List<Pet> listGroup;
        Activity _activity;
        EditText textBreed;
        EditText textName;
        Spinner typePet;
        /// <summary>
        /// The pet the edit, delete and spinner handlers act on; each call to GetChildView replaces
        /// it with the pet of the group being drawn.
        /// </summary>
        Pet info = new Pet();

        public PetExpandableAdapter(Activity activity, List<Pet> listGroup)
        {
            _activity = activity;
            this.listGroup = listGroup;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // Every pet has exactly one child row, the edit form.
            return 1;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var detallePedido = typePet;
            var headerInfo = listGroup[groupPosition];
            // Handlers act on this shared field, not on the group they were wired from, so they
            // use whichever pet was drawn last.
            this.info = headerInfo;
            // convertView is never reused; a fresh form is inflated on every call, so each new
            // view gets its own fresh handlers.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.PetItem, parent, false);
            detallePedido = view.FindViewById<Spinner>(Resource.Id.spinnerUpPet);
            detallePedido.ItemSelected += spinnerPet_ItemSelected;
            var adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.petArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            detallePedido.Adapter = adapter;
            // PetType values are taken as starting at 1 while spinner positions start at 0, so a
            // type of 3 selects position 2. A type of 0 gives -1.
            detallePedido.SetSelection((int)info.PetType - 1);
            var btEdit = view.FindViewById<ImageButton>(Resource.Id.petEditButton);
            var btDelete = view.FindViewById<ImageButton>(Resource.Id.petDeleteButton);
            this.textBreed = view.FindViewById<EditText>(Resource.Id.textBreedPet);
            this.textName = view.FindViewById<EditText>(Resource.Id.textUpInformationPet);
            this.textBreed.Text = headerInfo.Breed;
            this.textName.Text = headerInfo.Name;
            // These fields now point at this view's EditTexts; the edit handler reads whichever
            // form was inflated last.
            btEdit.Click += EditPet_Click;
            btDelete.Click += DeletePet_Click;

            return view;
        }

        private void DeletePet_Click(object sender, EventArgs e)
        {
            Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(_activity);
            alert.SetTitle("Esta seguro!");
            alert.SetMessage("Al eliminar la Mascota la información no se puede recuperar");
            alert.SetNeutralButton("Eliminar", (c, d) =>
            {
                Delete();
            });
            alert.Show();
        }

        private async void Delete()
        {
            PetsServiceAccess petsService = new PetsServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };
            APIResponse<bool> propertyEditResponse = await petsService.DeletePet(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            // The toast and the return to PropertiesActivity happen only when the service reports
            // true.
            if (propertyEditResponse.Result == true)
            {
                Toast.MakeText(_activity, "Se elimino la mascota", ToastLength.Long).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }
        }

        private void spinnerPet_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            // Positions follow the order of the petArray resource; a position above 5 leaves
            // PetType unchanged.
            switch (e.Position)
            {
                case 0:
                    info.PetType = PetTypes.Bird;
                    break;
                case 1:
                    info.PetType = PetTypes.Rabit;
                    break;
                case 2:
                    info.PetType = PetTypes.Cat;
                    break;
                case 3:
                    info.PetType = PetTypes.Fish;
                    break;
                case 4:
                    info.PetType = PetTypes.Dog;
                    break;
                case 5:
                    info.PetType = PetTypes.Rodents;
                    break;
            }
        }

        private async void EditPet_Click(object sender, EventArgs e)
        {
            // The edited text is copied into the shared pet before the request is built.
            this.info.Breed = textBreed.Text;
            this.info.Name = textName.Text;
            PetsServiceAccess petsService = new PetsServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };

            // The success toast and navigation run before EditPet is awaited, so they appear
            // whatever the service answers.
            Toast.MakeText(_activity, "Se edito la mascota", ToastLength.Long).Show();
            _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            APIResponse<bool> propertyEditResponse = await petsService.EditPet(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);


        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return null;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// The header shows only the pet's name and reuses no views.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.PetHeader, parent, false);
            Pet pet = listGroup[groupPosition];
            TextView txt1 = view.FindViewById<TextView>(Resource.Id.petHeader);
            txt1.Text = pet.Name;
            return view;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override int GroupCount
        {
            get { return listGroup.Count; }
        }

        public override bool HasStableIds
        {
            get { return false; }
        }
    }
}
