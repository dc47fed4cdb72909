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
    /// <summary>
    /// Expandable list of household residents: each group row shows a name, and its single child
    /// row is an editable form for that resident.
    /// </summary>
    class ChildrenExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        List<Resident> listGroup;
        Activity _activity;
        EditText textname, textsurname, textdocument, textage, textphone;
        Spinner gendertype;
        /// <summary>
        /// Current resident that the spinner, edit and delete handlers act on; it is replaced each
        /// time a child row is built, so it holds the last one rendered.
        /// </summary>
        Resident info = new Resident();
        public ChildrenExpandableAdapter(Activity activity, List<Resident> listGroup)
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
        public override int GetChildrenCount(int groupPosition)
        {
            // Every resident group expands to exactly one form row.
            return 1;
        }
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var spinner = gendertype;
            var item = listGroup[groupPosition];
            // Assigns the list entry itself, not a copy, so later spinner or edit changes mutate
            // the object in listGroup.
            info = item;
            // A fresh view is inflated on every call and convertView is ignored, so each rebuild
            // attaches new handlers to new buttons.
            var child = _activity.LayoutInflater.Inflate(Resource.Layout.row_child, parent, false);
            var editChildren = child.FindViewById<ImageButton>(Resource.Id.btnChildEdit);
            var deleteChildren = child.FindViewById<ImageButton>(Resource.Id.btnChildDelete);
            spinner = child.FindViewById<Spinner>(Resource.Id.spinnerChildren);
            spinner.ItemSelected += spinnerChildren_IteSelected;
            var adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.propertiesGenderTypes, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;
            // Spinner index is the enum value minus one; a GenderType of 1 selects position 0. A
            // value of 0 would give -1.
            spinner.SetSelection((int)info.GenderType - 1);
            var edit_children = child.FindViewById<ImageButton>(Resource.Id.btnChildEdit);
            // These fields are overwritten on every child build, so the edit handler reads
            // whichever form was inflated last.
            textname = child.FindViewById<EditText>(Resource.Id.editName);
            textsurname = child.FindViewById<EditText>(Resource.Id.editSurname);
            textdocument = child.FindViewById<EditText>(Resource.Id.editDocument);
            textage = child.FindViewById<EditText>(Resource.Id.editAge);
            textphone = child.FindViewById<EditText>(Resource.Id.editPhone);
            this.textname.Text = item.Name;
            this.textsurname.Text = item.Surname;
            this.textdocument.Text = item.Document;
            this.textage.Text = item.Age.ToString();
            this.textphone.Text = item.Phone;
            editChildren.Click += EditChildren_Click;
            deleteChildren.Click += DeleteChildren_Click;
            return child;
        }

        void spinnerChildren_IteSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            switch (e.Position)
            {
                case 0:
                    // Positions 0 to 2 must match the order of the propertiesGenderTypes array;
                    // other positions leave the value unchanged.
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

        void DeleteChildren_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder dialog = new AlertDialog.Builder(_activity);
            dialog.SetTitle("Esta seguro!");
            dialog.SetMessage("Al eliminar el residente la información no se puede recuperar");
            // Deletion runs only from the dialog button; dismissing the dialog does nothing.
            dialog.SetNeutralButton("Eliminar", delegate { Delete(); });
            dialog.Show();
        }
        async void Delete()
        {

            APIResponse<bool> docResponse;
            var resServAcc = new ResidentsServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };

            APIResponse<bool> docResidents =
                await resServAcc.DeleteResident(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

            docResponse = docResidents;
            if (docResponse.Result)
            {
                Toast.MakeText(_activity, "Se elimino el residente", ToastLength.Short).Show();
                // Reopens the properties screen with request code 3 only after the service reports
                // success.
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }

        }
        async void EditChildren_Click(object sender, EventArgs e)
        {
            info.Name = this.textname.Text;
            info.Surname = this.textsurname.Text;
            info.Document = this.textdocument.Text;
            // Convert.ToInt16 throws on non-numeric text or values outside -32768 to 32767; an
            // empty box also throws.
            info.Age = Convert.ToInt16(textage.Text);
            info.Phone = this.textphone.Text;

            var resServAcc = new ResidentsServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };

            // The success toast and navigation happen before the service call is awaited, and its
            // result is not checked.
            Toast.MakeText(_activity, "Se edito el residente", ToastLength.Short).Show();
            _activity.StartActivityForResult(typeof(PropertiesActivity), 3);

            APIResponse<bool> docResponse;
            APIResponse<bool> docResidents =
                await resServAcc.EditResident(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

            docResponse = docResidents;

        }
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
            var group = _activity.LayoutInflater.Inflate(Resource.Layout.group_list_children, parent, false);
            var item = listGroup[groupPosition];
            TextView nameChildren = group.FindViewById<TextView>(Resource.Id.itemchildContactname);
            nameChildren.Text = item.Name + " " + item.Surname;
            return group;
        }
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override int GroupCount
        {
            get
            {
                return listGroup.Count;
            }
        }
        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }
    }
}
