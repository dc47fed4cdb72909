/*
 * Binds a list of Resident records to an expandable list in which each group header shows the
 * person's full name and the group's one child row is a form with a gender spinner, five text
 * fields and edit and delete buttons. GetChildView fills the form from listGroup[groupPosition]
 * and wires handlers that capture that same Resident. The spinner handler writes GenderType
 * straight onto it. The edit handler parses the age, copies the text fields onto it and sends it
 * through ResidentsServiceAccess.EditResident. Delete first asks for confirmation in a dialog and
 * then calls DeleteResident. Both requests use the PhId of the current user's first PhsResident,
 * and a true Result shows a toast and starts PropertiesActivity with request code 3.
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
using static Android.Widget.AdapterView;
using Soldera.Models.Requests;
using Soldera.Droid.Activities.Propertie;
using Android.Support.V7.App;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Soldera.Droid.Adapters
{
    /// <summary>
    /// Expandable list of domestic staff; each group row shows a name and its single child is an
    /// editable form for that person.
    /// </summary>
    class MaidExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        /// <summary>
        /// The caller's list, held by reference. GroupCount and every groupPosition index into it
        /// directly, and the handlers change its items in place.
        /// </summary>
        List<Resident> listGroup;
        /// <summary>
        /// Serves as the source of the inflater, as the context for dialogs and toasts, and as the
        /// launcher of PropertiesActivity.
        /// </summary>
        Activity _activity;
        Spinner gendertype;
        public MaidExpandableAdapter(Activity activity, List<Resident> listGroup)
        {
            this._activity = activity;
            this.listGroup = listGroup;
        }

        /// <summary>
        /// No child object is exposed. GetChildView reads the Resident from listGroup by group
        /// position instead.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }
        /// <summary>
        /// Each group has one child, so this is always 0.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }
        /// <summary>
        /// Each person expands to a single form row.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var item = listGroup[groupPosition];
            // The handlers get the list entry itself, so edits and spinner choices change this
            // row's object held in listGroup.
            var maid = _activity.LayoutInflater.Inflate(Resource.Layout.row_maid, parent, false);
            // The handler is attached before the adapter and selection are set. The selection that
            // Android reports for the initial position can therefore also run
            // spinnerMaid_ItemSelected, which writes back the same GenderType when the orders line
            // up.
            var spinner = maid.FindViewById<Spinner>(Resource.Id.spinnermaid);
            spinner.ItemSelected += (sender, e) => spinnerMaid_ItemSelected(item, sender, e);
            // Spinner entries come from the propertiesGenderTypes string array. SimpleSpinnerItem
            // is used for the closed view and SimpleSpinnerDropDownItem for the open list.
            var adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.propertiesGenderTypes, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;
            // Spinner position equals the GenderType value minus one, matching the order of
            // propertiesGenderTypes.
            spinner.SetSelection((int)item.GenderType - 1);
            var editMaid = maid.FindViewById<ImageButton>(Resource.Id.btnMaidEdit);
            var deleteMaid = maid.FindViewById<ImageButton>(Resource.Id.btnMaidDelete);
            // The edit handler reads this form's own fields.
            var textname = maid.FindViewById<EditText>(Resource.Id.maidName);
            var textsurname = maid.FindViewById<EditText>(Resource.Id.maidSurname);
            var textdocument = maid.FindViewById<EditText>(Resource.Id.maidDocument);
            var textage = maid.FindViewById<EditText>(Resource.Id.maidAge);
            var textphone = maid.FindViewById<EditText>(Resource.Id.maidPhone);
            textname.Text = item.Name;
            textsurname.Text = item.Surname;
            textdocument.Text = item.Document;
            textage.Text = item.Age.ToString();
            textphone.Text = item.Phone;
            // The view is newly inflated each time, so each button gets one fresh handler per
            // build.
            editMaid.Click += (sender, e) => EditMaid_Click(item, textname, textsurname, textdocument, textage, textphone);
            deleteMaid.Click += (sender, e) => DeleteMaid_Click(item);
            return maid;
        }

        /// <summary>
        /// Maps the chosen spinner position to a GenderType on the captured Resident. No request is
        /// sent here; the value only reaches the service with the next edit.
        /// </summary>
        void spinnerMaid_ItemSelected(Resident info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
            switch (e.Position)
            {
                case 0:
                    // Positions 0 to 2 must follow the propertiesGenderTypes array order; any
                    // other position leaves the value unchanged.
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
        /// Builds a confirmation dialog with a single neutral "Eliminar" button, which is the only
        /// path to Delete.
        /// </summary>
        void DeleteMaid_Click(Resident info)
        {
            AlertDialog.Builder dialog = new AlertDialog.Builder(_activity);
            dialog.SetTitle("Esta seguro!");
            dialog.SetMessage("Al eliminar el residente la información no se puede recuperar");
            dialog.SetNeutralButton("Eliminar", delegate { Delete(info); });
            dialog.Show();
        }
        /// <summary>
        /// This is an async void method, so the dialog callback returns at the await and does not
        /// wait for the result.
        /// </summary>
        async void Delete(Resident info)
        {
            var resServAcc = new ResidentsServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };

            // Requires currentUser to have at least one PhsResident. The PhId of the first one is
            // sent with the Resident to be removed.
            APIResponse<bool> response =
                await resServAcc.DeleteResident(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

            // A false Result shows nothing and leaves the screen as it is.
            if (response.Result)
            {
                Toast.MakeText(_activity, "Se elimino el residente", ToastLength.Short).Show();
                // Navigates back to the properties screen with request code 3 only when deletion
                // succeeds.
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }

        }
        /// <summary>
        /// Runs on the edit button. It reads whatever text the form holds at click time, not the
        /// values shown when the row was built.
        /// </summary>
        async void EditMaid_Click(Resident info, EditText textname, EditText textsurname, EditText textdocument, EditText textage, EditText textphone)
        {
            // Age text must parse as a 16-bit integer; empty or non-numeric input is refused
            // before anything changes or any request is sent.
            short age;
            if (!short.TryParse(textage.Text, out age))
            {
                Toast.MakeText(_activity, "La edad debe ser un número", ToastLength.Short).Show();
                return;
            }
            // The fields are copied onto the Resident held in listGroup before the request is
            // sent. That object keeps the new values even if the service returns false.
            info.Name = textname.Text;
            info.Surname = textsurname.Text;
            info.Document = textdocument.Text;
            info.Age = age;
            info.Phone = textphone.Text;

            // Each request creates its own service access, using the API URL and auth token held
            // on SolderaApp.
            var resServAcc = new ResidentsServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };
            APIResponse<bool> response =
                await resServAcc.EditResident(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

            // Confirmation and navigation come only when the edit succeeds.
            if (response.Result)
            {
                Toast.MakeText(_activity, "Se edito el residente", ToastLength.Short).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }

        }
        /// <summary>
        /// No group object is exposed. GetGroupView reads listGroup directly.
        /// </summary>
        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return null;
        }
        /// <summary>
        /// Ids are positions, so they shift when items are removed; HasStableIds reports false to
        /// match.
        /// </summary>
        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }
        /// <summary>
        /// Inflates a fresh row_maids header on every call and shows Name and Surname joined by a
        /// space, so Name "A" and Surname "B" give "A B".
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var group = _activity.LayoutInflater.Inflate(Resource.Layout.row_maids, parent, false);
            var item = listGroup[groupPosition];
            TextView nameMaid = group.FindViewById<TextView>(Resource.Id.txt_name);
            nameMaid.Text = item.Name + " " + item.Surname;
            return group;
        }
        /// <summary>
        /// Returning true lets the list deliver clicks on the form row.
        /// </summary>
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        /// <summary>
        /// The count is read from listGroup on each call, and an empty list shows no groups.
        /// </summary>
        public override int GroupCount
        {
            get
            {
                return listGroup.Count;
            }
        }
        /// <summary>
        /// Ids are positions rather than record identities, so they are not stable.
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
