/*
 * Backs an expandable list of pets. Each group row shows a pet's name and expands into a single
 * editable form for that pet. GetChildView builds the form and wires its spinner, edit button and
 * delete button to closures over that group's Pet, so the handlers change the Pet objects in the
 * caller's list directly. The spinner changes only the in-memory type. The edit and delete
 * handlers send the Pet to PetsServiceAccess under the current user's first resident PhId, and on
 * success start PropertiesActivity with request code 3.
 */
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
    class PetExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        /// <summary>
        /// Held by reference rather than copied; GroupCount and both view builders index straight
        /// into it by group position.
        /// </summary>
        List<Pet> listGroup;
        Activity _activity;
        Spinner typePet;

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
            // Every pet expands into exactly one child, the form built in GetChildView, so the
            // child position passed back is 0.
            return 1;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // This is the list's own Pet, so spinner changes and copied text alter the caller's
            // data even if the later server call does not succeed.
            var headerInfo = listGroup[groupPosition];
            // Handlers act on the pet of the group they were wired from.
            // convertView is never reused; a fresh form is inflated on every call, so each new
            // view gets its own fresh handlers.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.PetItem, parent, false);
            var spinner = view.FindViewById<Spinner>(Resource.Id.spinnerUpPet);
            spinner.ItemSelected += (sender, e) => spinnerPet_ItemSelected(headerInfo, sender, e);
            var adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.petArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;
            // Maps the stored type to a spinner position by subtracting one: a PetType whose
            // numeric value is 1 selects position 0, the first entry of petArray.
            spinner.SetSelection((int)headerInfo.PetType - 1);
            var btEdit = view.FindViewById<ImageButton>(Resource.Id.petEditButton);
            var btDelete = view.FindViewById<ImageButton>(Resource.Id.petDeleteButton);
            var textBreed = view.FindViewById<EditText>(Resource.Id.textBreedPet);
            var textName = view.FindViewById<EditText>(Resource.Id.textUpInformationPet);
            textBreed.Text = headerInfo.Breed;
            textName.Text = headerInfo.Name;
            // The edit handler reads this view's own EditTexts.
            btEdit.Click += (sender, e) => EditPet_Click(headerInfo, textBreed, textName);
            btDelete.Click += (sender, e) => DeletePet_Click(headerInfo);

            return view;
        }

        private void DeletePet_Click(Pet info)
        {
            // The dialog has only the neutral Eliminar button, so dismissing it any other way
            // deletes nothing.
            Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(_activity);
            alert.SetTitle("Esta seguro!");
            alert.SetMessage("Al eliminar la Mascota la información no se puede recuperar");
            alert.SetNeutralButton("Eliminar", (c, d) =>
            {
                Delete(info);
            });
            alert.Show();
        }

        /// <summary>
        /// async void: the dialog callback does not wait for it, and a response whose Result is not
        /// true produces no message.
        /// </summary>
        private async void Delete(Pet info)
        {
            PetsServiceAccess petsService = new PetsServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };
            APIResponse<bool> response = await petsService.DeletePet(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            if (response.Result == true)
            {
                Toast.MakeText(_activity, "Se elimino la mascota", ToastLength.Long).Show();
                // Uses request code 3, the same one the edit handler uses, so both successful
                // changes lead to the same screen.
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }
        }

        /// <summary>
        /// Translates a spinner position back to a PetType; any position outside 0 to 5 leaves the
        /// type unchanged. The change stays in memory until the edit button sends the pet.
        /// </summary>
        private void spinnerPet_ItemSelected(Pet info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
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

        private async void EditPet_Click(Pet info, EditText textBreed, EditText textName)
        {
            // The edited text is copied into the row's pet before the request is built.
            info.Breed = textBreed.Text;
            info.Name = textName.Text;
            PetsServiceAccess petsService = new PetsServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };

            // Sends the whole Pet, including any type picked in the spinner since the form was
            // built.
            APIResponse<bool> response = await petsService.EditPet(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            // The success toast and navigation run only when the service reports true.
            if (response.Result == true)
            {
                Toast.MakeText(_activity, "Se edito la mascota", ToastLength.Long).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }


        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return null;
        }

        public override long GetGroupId(int groupPosition)
        {
            // Group IDs are plain positions; HasStableIds returns false, so the list does not
            // treat them as identities across data changes.
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.PetHeader, parent, false);
            Pet pet = listGroup[groupPosition];
            TextView txtName = view.FindViewById<TextView>(Resource.Id.petHeader);
            txtName.Text = pet.Name;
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
