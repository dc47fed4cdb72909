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
    /// Expandable list of motorbikes: each group row shows the plate and its single child is an
    /// editable form for the vehicle.
    /// </summary>
    class MotorBikeExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        List<Vehicle> listGroup;
        Activity _activity;
        EditText textBrand, textModel, textColor, textPlates, textLine, textDisplacement;
        Spinner serviceType;
        EditText textCapacity;
        Spinner gasType;
        EditText textTransitLicense, textChassis, textEngine;
        /// <summary>
        /// Vehicle the handlers act on; replaced on each child build, so it is the last one
        /// rendered.
        /// </summary>
        Vehicle info = new Vehicle();
        public MotorBikeExpandableAdapter(Activity activity, List<Vehicle> listGroup)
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
            return 1;
        }
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var spinner = serviceType;
            var spinner_gas = gasType;
            var item = listGroup[groupPosition];
            // Assigns the list entry itself, so spinner and edit changes modify the object in
            // listGroup.
            info = item;
            var car = _activity.LayoutInflater.Inflate(Resource.Layout.row_car, parent, false);
            spinner = car.FindViewById<Spinner>(Resource.Id.spinnerServiceType);
            spinner.ItemSelected += spinnerService_ItemSelected;
            var adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.serviceTypeArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;
            // Spinner position equals the Service value minus one, matching serviceTypeArray
            // order.
            spinner.SetSelection((int)info.Service - 1);

            spinner_gas = car.FindViewById<Spinner>(Resource.Id.spinnerGasType);
            spinner_gas.ItemSelected += spinnerGas_ItemSelected;
            var adapter_gas = ArrayAdapter.CreateFromResource(_activity, Resource.Array.gastypeArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter_gas.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner_gas.Adapter = adapter_gas;
            // Spinner position equals the Gas value minus one; a Gas of 3 selects position 2,
            // which must line up with gastypeArray.
            spinner_gas.SetSelection((int)info.Gas - 1);

            var editMotorBike = car.FindViewById<ImageButton>(Resource.Id.btnEditCar);
            var deleteMotorBike = car.FindViewById<ImageButton>(Resource.Id.btnDeleteCar);
            // These fields are shared across rows and overwritten on each build, so edits read the
            // form inflated last.
            textBrand = car.FindViewById<EditText>(Resource.Id.editBrand);
            textModel = car.FindViewById<EditText>(Resource.Id.editModel);
            textColor = car.FindViewById<EditText>(Resource.Id.editColor);
            textPlates = car.FindViewById<EditText>(Resource.Id.editPlates);
            textLine = car.FindViewById<EditText>(Resource.Id.editLine);
            textDisplacement = car.FindViewById<EditText>(Resource.Id.editDisplacement);
            textCapacity = car.FindViewById<EditText>(Resource.Id.editCapacity);
            textTransitLicense = car.FindViewById<EditText>(Resource.Id.editTransitlicense);
            textChassis = car.FindViewById<EditText>(Resource.Id.editChassis);
            textEngine = car.FindViewById<EditText>(Resource.Id.editEngine);
            this.textBrand.Text = item.Brand;
            // Model and Capacity are numbers shown as text and parsed back on edit.
            this.textModel.Text = item.Model.ToString();
            this.textColor.Text = item.Color;
            this.textPlates.Text = item.Plates;
            this.textLine.Text = item.Line;
            this.textDisplacement.Text = item.Displacement;
            this.textCapacity.Text = item.Capacity.ToString();
            this.textTransitLicense.Text = item.TransitLicense;
            this.textChassis.Text = item.Chassis;
            this.textEngine.Text = item.Engine;
            editMotorBike.Click += EditMotorBike_Click;
            deleteMotorBike.Click += DeleteMotorBike_CLick;
            return car;
        }

        void spinnerGas_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            switch (e.Position)
            {
                case 0:
                    // Positions 0 to 4 must follow the gastypeArray order; other positions leave
                    // Gas unchanged.
                    info.Gas = Models.Phs.GasType.Gasoline;
                    break;
                case 1:
                    info.Gas = Models.Phs.GasType.Diesel;
                    break;
                case 2:
                    info.Gas = Models.Phs.GasType.Electric;
                    break;
                case 3:
                    info.Gas = Models.Phs.GasType.Gas;
                    break;
                case 4:
                    info.Gas = Models.Phs.GasType.ACPM;
                    break;
            }
        }

        void spinnerService_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            switch (e.Position)
            {
                case 0:
                    // Only positions 0 and 1 are mapped; serviceTypeArray is expected to hold
                    // these two in this order.
                    info.Service = Models.Phs.ServiceType.Public;
                    break;
                case 1:
                    info.Service = Models.Phs.ServiceType.Private;
                    break;
            }
        }
        void DeleteMotorBike_CLick(object sender, EventArgs e)
        {
            AlertDialog.Builder dialog = new AlertDialog.Builder(_activity);
            dialog.SetTitle("Esta seguro!");
            dialog.SetMessage("Al eliminar la moto la información no se puede recuperar");
            dialog.SetNeutralButton("Eliminar", delegate { Delete(); });
            dialog.Show();
        }
        async void Delete()
        {

            APIResponse<bool> docResponse;
            var vhcServAcc = new VehicleServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };

            APIResponse<bool> docVehicle =
                await vhcServAcc.DeleteVehicle(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

            docResponse = docVehicle;
            if (docResponse.Result)
            {
                Toast.MakeText(_activity, "Se Elimino la moto", ToastLength.Short).Show();
                // Returns to the properties screen with request code 3 only when deletion
                // succeeds.
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }

        }
        async void EditMotorBike_Click(object sender, EventArgs e)
        {
            info.Brand = this.textBrand.Text;
            // Model and Capacity must parse as 16-bit integers; empty or non-numeric text throws
            // before the request is sent.
            info.Model = Convert.ToInt16(this.textModel.Text);
            info.Color = this.textColor.Text;
            info.Plates = this.textPlates.Text;
            info.Line = this.textLine.Text;
            info.Displacement = this.textDisplacement.Text;
            info.Capacity = Convert.ToInt16(textCapacity.Text);
            info.TransitLicense = this.textTransitLicense.Text;
            info.Chassis = this.textChassis.Text;
            info.Engine = this.textEngine.Text;
            var vhcServAcc = new VehicleServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };

            // Toast and navigation happen before the awaited edit call, and the response is not
            // checked.
            Toast.MakeText(_activity, "Se edito la moto", ToastLength.Short).Show();
            _activity.StartActivityForResult(typeof(PropertiesActivity), 3);

            APIResponse<bool> docResponse;
            APIResponse<bool> docVehicle =
                await vhcServAcc.EditVehicle(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

            docResponse = docVehicle;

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
            var group = _activity.LayoutInflater.Inflate(Resource.Layout.row_bike, parent, false);            
            var item = listGroup[groupPosition];
            TextView nameMaid = group.FindViewById<TextView>(Resource.Id.itembikePlate);
            // Group header shows only the plate, so two bikes with the same plates look identical.
            nameMaid.Text = item.Plates;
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
