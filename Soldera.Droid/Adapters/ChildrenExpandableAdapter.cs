/*
 * Shows a list of residents as an expandable list. Each resident's group row shows the full name,
 * and its one child row is an inline form for gender, name, surname, document, age and phone. Each
 * child view binds its handlers to the Resident object held in listGroup. Spinner choices
 * therefore write straight into that object, and the edit button copies the text boxes into it
 * before sending it to the residents service. Deleting first asks for confirmation in a dialog.
 * When either service call returns true, a toast is shown and PropertiesActivity is started for a
 * result with request code 3; on false nothing is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Soldera.SA.PHSA;
using Soldera.Models.Phs;
using Soldera.Droid.Activities.Propertie;
using Soldera.Models.Requests;
using static Android.Widget.AdapterView;
using Android.Support.V7.App;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Soldera.Droid.Adapters
{
    class ChildrenExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        List<Resident> listGroup;
        Activity _activity;
        Spinner gendertype;
        /// <summary>
        /// The list is stored by reference, not copied, so GroupCount and the views read whatever
        /// the caller's list holds each time the view is redrawn.
        /// </summary>
        public ChildrenExpandableAdapter(Activity activity, List<Resident> listGroup)
        {
            this._activity = activity;
            this.listGroup = listGroup;
        }

        /// <summary>
        /// No child object is exposed; child rows are built straight from listGroup in
        /// GetChildView.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }
        /// <summary>
        /// Every resident has exactly one child row, the edit form, so childPosition is always 0 in
        /// the other child methods.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var item = listGroup[groupPosition];
            // The handlers get the list entry itself, not a copy, so later spinner or edit changes
            // mutate this row's object in listGroup.
            // A fresh view is inflated on every call and convertView is ignored, so each rebuild
            // attaches new handlers to new buttons.
            var child = _activity.LayoutInflater.Inflate(Resource.Layout.row_child, parent, false);
            var editChildren = child.FindViewById<ImageButton>(Resource.Id.btnChildEdit);
            var deleteChildren = child.FindViewById<ImageButton>(Resource.Id.btnChildDelete);
            var spinner = child.FindViewById<Spinner>(Resource.Id.spinnerChildren);
            // The lambda captures this row's Resident, so the handler knows which resident to
            // change without looking up a position later.
            spinner.ItemSelected += (sender, e) => spinnerChildren_ItemSelected(item, sender, e);
            var adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.propertiesGenderTypes, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;
            // Spinner positions are the enum value minus one: a GenderType whose numeric value is
            // 2 selects position 1, and the ItemSelected handler maps position 1 back to Female.
            spinner.SetSelection((int)item.GenderType - 1);
            // The edit handler reads this form's own fields.
            var textname = child.FindViewById<EditText>(Resource.Id.editName);
            var textsurname = child.FindViewById<EditText>(Resource.Id.editSurname);
            var textdocument = child.FindViewById<EditText>(Resource.Id.editDocument);
            var textage = child.FindViewById<EditText>(Resource.Id.editAge);
            var textphone = child.FindViewById<EditText>(Resource.Id.editPhone);
            textname.Text = item.Name;
            textsurname.Text = item.Surname;
            textdocument.Text = item.Document;
            textage.Text = item.Age.ToString();
            textphone.Text = item.Phone;
            // The EditText views themselves are captured, so the click reads whatever the user has
            // typed at click time, not the values set above.
            editChildren.Click += (sender, e) => EditChildren_Click(item, textname, textsurname, textdocument, textage, textphone);
            deleteChildren.Click += (sender, e) => DeleteChildren_Click(item);
            return child;
        }

        /// <summary>
        /// Maps spinner positions in array order: 0 gives Male, 1 gives Female and 2 gives Other,
        /// while any other position leaves the value as it was. The change stays in memory until
        /// the edit button sends the resident.
        /// </summary>
        void spinnerChildren_ItemSelected(Resident info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
            switch (e.Position)
            {
                case 0:
                    info.GenderType = Models.Phs.GenderType.Male;
                    break;
                case 1:
                    info.GenderType = Models.Phs.GenderType.Female;
                    break;
                case 2:
                    info.GenderType = Models.Phs.GenderType.Other;
                    break;
            }
        }

        /// <summary>
        /// Only a neutral button is set, so closing the dialog any other way deletes nothing.
        /// </summary>
        void DeleteChildren_Click(Resident info)
        {
            AlertDialog.Builder dialog = new AlertDialog.Builder(_activity);
            dialog.SetTitle("Esta seguro!");
            dialog.SetMessage("Al eliminar el residente la información no se puede recuperar");
            dialog.SetNeutralButton("Eliminar", delegate { Delete(info); });
            dialog.Show();
        }
        /// <summary>
        /// The property id comes from the current user's first PhsResident entry, and the whole
        /// resident is passed. listGroup itself is left unchanged here.
        /// </summary>
        async void Delete(Resident info)
        {
            var resServAcc = new ResidentsServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };

            APIResponse<bool> response =
                await resServAcc.DeleteResident(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

            if (response.Result)
            {
                Toast.MakeText(_activity, "Se elimino el residente", ToastLength.Short).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }

        }
        async void EditChildren_Click(Resident info, EditText textname, EditText textsurname, EditText textdocument, EditText textage, EditText textphone)
        {
            // Non-numeric text, values outside -32768 to 32767 and an empty box are refused before
            // anything changes.
            short age;
            if (!short.TryParse(textage.Text, out age))
            {
                Toast.MakeText(_activity, "La edad debe ser un número", ToastLength.Short).Show();
                return;
            }
            // The resident is updated in memory before the call, so these values stay in listGroup
            // even when the service returns false.
            info.Name = textname.Text;
            info.Surname = textsurname.Text;
            info.Document = textdocument.Text;
            info.Age = age;
            info.Phone = textphone.Text;

            var resServAcc = new ResidentsServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };

            // Uses the same property id lookup as Delete, the current user's first PhsResident
            // entry.
            APIResponse<bool> response =
                await resServAcc.EditResident(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

            // The success toast and navigation happen only after the service reports success.
            if (response.Result)
            {
                Toast.MakeText(_activity, "Se edito el residente", ToastLength.Short).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }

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
        /// A new group view is inflated for every call, in the same way as the child rows.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var group = _activity.LayoutInflater.Inflate(Resource.Layout.group_list_children, parent, false);
            var item = listGroup[groupPosition];
            TextView nameChildren = group.FindViewById<TextView>(Resource.Id.itemchildContactname);
            // Name and surname are joined by one space; a null part becomes empty, so a resident
            // with only a surname shows a leading space.
            nameChildren.Text = item.Name + " " + item.Surname;
            return group;
        }
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        /// <summary>
        /// Read from the list on every call, so residents added to the caller's list show up on the
        /// next redraw.
        /// </summary>
        public override int GroupCount
        {
            get
            {
                return listGroup.Count;
            }
        }
        /// <summary>
        /// Ids are plain positions, which shift when residents are added or removed, so they are
        /// reported as unstable.
        /// </summary>
        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }
    }
}
