/*
 * Lists bicycles, held as Vehicle objects, as expandable groups headed by their plates. Each group
 * has one child row with editable brand, model, color, plates and chassis fields, plus edit and
 * delete buttons. Edit parses the model as a short, copies all fields into the shared vehicle
 * object and sends it to the vehicle service; delete asks for confirmation first. Both calls are
 * filed under the PhId of the current user's first resident entry. On success they show a toast
 * and open the properties activity with request code 3.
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
using Android.Support.V7.App;
using Soldera.SA.PHSA;

namespace Soldera.Droid.Adapters
{
    class BikeExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        /// <summary>
        /// The shared list of vehicles; group positions index it, and edits change its objects in
        /// place.
        /// </summary>
        List<Vehicle> listGroup;
        Activity _activity;
        public BikeExpandableAdapter(Activity activity, List<Vehicle> listGroup)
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
        /// Exactly one child per group: the editor row for that bicycle.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var listItem = listGroup[groupPosition];
            // Edit and delete act on this row's own bicycle and fields.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.ExpandableListProperties, parent, false);
            ImageButton Edit = view.FindViewById<ImageButton>(Resource.Id.ModifyButtonE);
            ImageButton Delete = view.FindViewById<ImageButton>(Resource.Id.DeleteButtonE);
            var textBrand = view.FindViewById<EditText>(Resource.Id.BrandE);
            var textModel = view.FindViewById<EditText>(Resource.Id.ModelE);
            var textColor = view.FindViewById<EditText>(Resource.Id.ColorE);
            var textPlates = view.FindViewById<EditText>(Resource.Id.PlatesE);
            var textChassis = view.FindViewById<EditText>(Resource.Id.ChassisE);
            textBrand.Text = listItem.Brand;
            // Model is shown as a number and parsed back as an Int16 when editing.
            textModel.Text = listItem.Model.ToString();
            textColor.Text = listItem.Color;
            textPlates.Text = listItem.Plates;
            textChassis.Text = listItem.Chassis;
            // The lambdas capture this row's vehicle and text boxes, so edit reads what the user
            // typed in this row and nowhere else.
            Edit.Click += (sender, e) => EditBike_Click(listItem, textBrand, textModel, textColor, textPlates, textChassis);
            Delete.Click += (sender, e) => DeleteBike_Click(listItem);
            return view;
        }

        /// <summary>
        /// Shows a confirmation dialog first; only its neutral button starts the backend delete.
        /// </summary>
        private void DeleteBike_Click(Vehicle info)
        {
            Android.Support.V7.App.AlertDialog.Builder b = new Android.Support.V7.App.AlertDialog.Builder(_activity);
            b.SetTitle("Esta seguro!");
            b.SetMessage("Al eliminar la Bicicleta la información no se puede recuperar");
            b.SetNeutralButton("Eliminar", delegate
            {
                Delete(info);
            });
            b.Show();
        }

        /// <summary>
        /// The vehicle is deleted on the backend under the first resident entry's PhId. An
        /// unsuccessful result gives no message and no reload.
        /// </summary>
        private async void Delete(Vehicle info)
        {
            var api = new VehicleServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };
            var request = await api.DeleteVehicle(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            if(request.Result)
            {
                Toast.MakeText(_activity, "Se elimino la bicicleta", ToastLength.Long).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }                
        }

        private async void EditBike_Click(Vehicle info, EditText textBrand, EditText textModel, EditText textColor, EditText textPlates, EditText textChassis)
        {
            // Empty or non-numeric text and values outside -32768..32767 are refused before
            // anything changes.
            short model;
            if (!short.TryParse(textModel.Text, out model))
            {
                Toast.MakeText(_activity, "El modelo debe ser un número", ToastLength.Long).Show();
                return;
            }
            // All fields are copied into the shared vehicle object before the call, so the local
            // object keeps them even if the backend does not confirm.
            info.Brand = textBrand.Text;
            info.Model = model;
            info.Color = textColor.Text;
            info.Plates = textPlates.Text;
            info.Chassis = textChassis.Text;
            var api = new VehicleServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };
            // The whole vehicle object is sent, including any fields not shown in this row, under
            // the first resident entry's PhId.
            var request = await api.EditVehicle(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            // The toast and the reload happen only when the backend reports success.
            if (request.Result)
            {
                Toast.MakeText(_activity, "Se edito la bicicleta", ToastLength.Long).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }
        }

        /// <summary>
        /// Groups expose no object, and their ids are plain positions.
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
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.List, parent, false);
            var listItem = listGroup[groupPosition];
            txtTitle = view.FindViewById<TextView>(Resource.Id.lbTitle);
            // The header shows only the plates, so two bicycles with equal plates get identical
            // headers.
            txtTitle.Text = listItem.Plates;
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
