/*
 * Lists residents as expandable groups headed by their full name. Each group has one child row
 * with editable fields, a gender spinner, and edit and delete buttons. Editing copies the fields
 * into the resident object from the shared list, but only after the age parses, and then sends
 * that object to the backend. Deleting first asks for confirmation in a dialog. Both calls use the
 * PhId of the current user's first resident entry, and on success they show a toast and open the
 * properties activity with request code 3.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.App;
using Android.Widget;
using System;
using Soldera.Models.Phs;
using Soldera.Droid.Activities.Propertie;
using Soldera.SA.PHSA;
using Android.Support.V7.App;

namespace Soldera.Droid.Adapters
{
    class AdultExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        /// <summary>
        /// The shared list of residents; group positions index it directly, and edits change its
        /// objects in place.
        /// </summary>
        List<Resident> listGroup;
        Activity _activity;
        Spinner gendertype;


        public AdultExpandableAdapter(Activity activity, List<Resident> listGroup)
        {
            this._activity = activity;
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
        /// <summary>
        /// Exactly one child per group: the editor row for that resident.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            Spinner Spinner;
            var listItem = listGroup[groupPosition];
            // Spinner changes, edits and deletes apply to this row's own resident and fields.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.ExpandableListAdults, parent, false);
            Spinner = view.FindViewById<Spinner>(Resource.Id.sGenderA);
            // The handler is attached before SetSelection, so the initial selection writes the
            // current gender back into the resident.
            Spinner.ItemSelected += (sender, e) => spinnerAdult_ItemSelected(listItem, sender, e);
            var Adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.genderType, Android.Resource.Layout.SimpleSpinnerItem);
            Adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            Spinner.Adapter = Adapter;
            // Gender values are one-based and positions zero-based: Male at position 0 means its
            // value is 1. A value of 0 gives -1.
            Spinner.SetSelection((int)listItem.GenderType - 1);
            ImageButton Edit = view.FindViewById<ImageButton>(Resource.Id.btNameE);
            ImageButton Delete = view.FindViewById<ImageButton>(Resource.Id.btDeleteE);
            // The boxes are filled from the resident here and read back only when edit is pressed,
            // so typing alone changes nothing in the resident.
            var textname = view.FindViewById<EditText>(Resource.Id.tNameA);
            var textsurname = view.FindViewById<EditText>(Resource.Id.tSurnamesA);
            var textdocument = view.FindViewById<EditText>(Resource.Id.tDocumentA);
            var textage = view.FindViewById<EditText>(Resource.Id.tAgeA);
            var textphone = view.FindViewById<EditText>(Resource.Id.tPhoneA);
            textname.Text = listItem.Name;
            textsurname.Text = listItem.Surname;
            textdocument.Text = listItem.Document;
            // Age is shown as digits and parsed back as a short in EditAdult_Click.
            textage.Text = listItem.Age.ToString();
            textphone.Text = listItem.Phone;
            // The lambdas capture this row's resident and text boxes, so pressing edit reads
            // exactly the boxes of this row.
            Edit.Click += (sender, e) => EditAdult_Click(listItem, textname, textsurname, textdocument, textage, textphone);
            Delete.Click += (sender, e) => DeleteAdult_Click(listItem);
            return view;
        }

        /// <summary>
        /// Positions 0..2 map to Male, Female and Other, matching the order of the genderType
        /// array. Any other position keeps the current gender.
        /// </summary>
        private void spinnerAdult_ItemSelected(Resident info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
            switch (e.Position)
            {
                case 0:
                    info.GenderType = GenderType.Male;
                    break;
                case 1:
                    info.GenderType = GenderType.Female;
                    break;
                case 2:
                    info.GenderType = GenderType.Other;
                    break;
            }
        }

        /// <summary>
        /// Nothing is sent until the dialog's neutral button is pressed; dismissing the dialog
        /// leaves the resident in place.
        /// </summary>
        private void DeleteAdult_Click(Resident info)
        {
            Android.Support.V7.App.AlertDialog.Builder b = new Android.Support.V7.App.AlertDialog.Builder(_activity);
            b.SetTitle("Esta seguro!");
            b.SetMessage("Al eliminar el residente la información no se puede recuperar");
            b.SetNeutralButton("Eliminar", delegate
            {
                Delete(info);
            });
            b.Show();
        }

        /// <summary>
        /// The resident is removed on the backend under the first resident entry's PhId. If the
        /// result is not successful, no message appears and the list stays as it is.
        /// </summary>
        private async void Delete(Resident info)
        {
            var api = new ResidentsServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };
            var request = await api.DeleteResident(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            if(request.Result)
            {
                Toast.MakeText(_activity, "Se elimino el residente", ToastLength.Long).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }
                
        }

        private async void EditAdult_Click(Resident info, EditText textname, EditText textsurname, EditText textdocument, EditText textage, EditText textphone)
        {
            // Age is parsed as Int16; empty or non-numeric text is refused before anything changes.
            short age;
            if (!short.TryParse(textage.Text, out age))
            {
                Toast.MakeText(_activity, "La edad debe ser un número", ToastLength.Long).Show();
                return;
            }
            // The fields are written into the shared resident object before the call, so the local
            // object keeps the new values whatever the backend answers.
            info.Name = textname.Text;
            info.Surname = textsurname.Text;
            info.Document = textdocument.Text;
            info.Age = age;
            info.Phone = textphone.Text;
            var api = new ResidentsServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };
            var request = await api.EditResident(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            // Feedback and the reload only on a successful result, as for a delete.
            if (request.Result)
            {
                Toast.MakeText(_activity, "Se edito el residente", ToastLength.Long).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }
        }

        /// <summary>
        /// Groups expose no object, and their ids are their positions, which are not marked stable.
        /// </summary>
        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return null;
        }
        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            TextView txtTitle;
            // The header uses the List2 row, the same one AdultAdapter fills, and shows the name
            // and surname joined by a space.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.List2, parent, false);
            var listItem = listGroup[groupPosition];
            txtTitle = view.FindViewById<TextView>(Resource.Id.lbNames);
            txtTitle.Text = listItem.Name + " " + listItem.Surname;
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
