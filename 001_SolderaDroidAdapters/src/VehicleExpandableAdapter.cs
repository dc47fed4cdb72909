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
    /// Expandable list of vehicles: each vehicle is one group whose single child is an edit form
    /// with three spinners, eleven text fields, and edit and delete buttons.
    /// </summary>
    class VehicleExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        List<Vehicle> listGroup;
        Activity _activity;
        EditText textBrand;
        EditText textModel;
        EditText textColor;
        EditText textPlates;
        EditText textLine;
        EditText textDisplacement;
        EditText textBodyWork;
        EditText textCapacity;
        EditText textTransitLicense;
        EditText textChassis;
        EditText textEngine;
        Spinner typeVehicle;
        Spinner typeService;
        Spinner typeGas;
        /// <summary>
        /// The vehicle the handlers act on; each GetChildView call overwrites it with the vehicle
        /// being drawn, so edit, delete and spinner changes go to the last one drawn.
        /// </summary>
        Vehicle info = new Vehicle();

        public VehicleExpandableAdapter(Activity activity, List<Vehicle> listGroup)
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
            return 1;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var tipoVehiculo = typeVehicle;
            var servicio = typeService;
            var gas = typeGas;

            var headerInfo = listGroup[groupPosition];
            // The shared field now refers to the list entry itself, so spinner changes alter that
            // vehicle in listGroup.
            this.info = headerInfo;

            View view = _activity.LayoutInflater.Inflate(Resource.Layout.VehiclesItem, parent, false);
            tipoVehiculo = view.FindViewById<Spinner>(Resource.Id.spinnerVehicle);
            tipoVehiculo.ItemSelected += spinnerVehicle_ItemSelected;
            var adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.spinnerVehicle, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            tipoVehiculo.Adapter = adapter;
            // The three enums are taken as starting at 1 and the spinners at 0, so a vehicleTypes
            // of 2 selects position 1. A value of 0 gives -1.
            tipoVehiculo.SetSelection((int)info.vehicleTypes - 1);

            servicio = view.FindViewById<Spinner>(Resource.Id.spinnerService);
            // Setting the adapter and selection after wiring ItemSelected lets the spinner fire
            // this handler, which writes the matching value back into info.
            servicio.ItemSelected += spinnerService_ItemSelected;
            var adapter1 = ArrayAdapter.CreateFromResource(_activity, Resource.Array.spinnerServices, Android.Resource.Layout.SimpleSpinnerItem);
            adapter1.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            servicio.Adapter = adapter1;
            servicio.SetSelection((int)info.Service - 1);

            gas = view.FindViewById<Spinner>(Resource.Id.spinnerGasVehicle);
            gas.ItemSelected += spinnerGas_ItemSelected;
            var adapter2 = ArrayAdapter.CreateFromResource(_activity, Resource.Array.gasSpinner, Android.Resource.Layout.SimpleSpinnerItem);
            adapter2.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            gas.Adapter = adapter2;
            gas.SetSelection((int)info.Gas - 1);

            var btEdit = view.FindViewById<ImageButton>(Resource.Id.editVehicleBtn);
            var btDelete = view.FindViewById<ImageButton>(Resource.Id.deleteVehicleBtn);
            this.textBrand = view.FindViewById<EditText>(Resource.Id.textBrandVehicle);
            this.textModel = view.FindViewById<EditText>(Resource.Id.textModelVehicle);
            this.textColor = view.FindViewById<EditText>(Resource.Id.textColorVehicle);
            this.textPlates = view.FindViewById<EditText>(Resource.Id.textPlatesVehicle);
            this.textLine = view.FindViewById<EditText>(Resource.Id.textLineVehicle);
            this.textDisplacement = view.FindViewById<EditText>(Resource.Id.textDisplacementVehicle);
            this.textBodyWork = view.FindViewById<EditText>(Resource.Id.textBodyWorkVehicle);
            this.textCapacity = view.FindViewById<EditText>(Resource.Id.textCapacityVehicle);
            this.textTransitLicense = view.FindViewById<EditText>(Resource.Id.textTrasitLicenseVehicle);
            this.textChassis = view.FindViewById<EditText>(Resource.Id.textChasisVehicle);
            this.textEngine = view.FindViewById<EditText>(Resource.Id.textEnginerVehicle);
            this.textBrand.Text = headerInfo.Brand;
            // Model and Capacity are numbers shown as text; on save they are parsed back with
            // Convert.ToInt16.
            this.textModel.Text = headerInfo.Model.ToString();
            this.textColor.Text = headerInfo.Color;
            this.textPlates.Text = headerInfo.Plates;
            this.textLine.Text = headerInfo.Line;
            this.textDisplacement.Text = headerInfo.Displacement;
            this.textBodyWork.Text = headerInfo.BodyWork;
            this.textCapacity.Text = headerInfo.Capacity.ToString();
            this.textTransitLicense.Text = headerInfo.TransitLicense;
            this.textChassis.Text = headerInfo.Chassis;
            this.textEngine.Text = headerInfo.Engine;
            btEdit.Click += EditVehicle_Click;
            btDelete.Click += DeleteVehicle_CLick;

            return view;
        }

        private void DeleteVehicle_CLick(object sender, EventArgs e)
        {
            Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(_activity);
            alert.SetTitle("Esta seguro!");
            alert.SetMessage("Al eliminar el Vehiculo la información no se puede recuperar");
            alert.SetNeutralButton("Eliminar", (c, d) =>
            {
                Delete();
            });
            alert.Show();
        }

        private async void Delete()
        {
            VehicleServiceAccess vehicleEdit = new VehicleServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };
            APIResponse<bool> propertyEditResponse = await vehicleEdit.DeleteVehicle(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            // The toast and the return to PropertiesActivity happen only when the delete returns
            // true.
            if (propertyEditResponse.Result == true)
            {
                Toast.MakeText(_activity, "Se elimino el vehiculo", ToastLength.Long).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }
        }

        private async void EditVehicle_Click(object sender, EventArgs e)
        {
            this.info.Brand = textBrand.Text;
            // Convert.ToInt16 throws on text that is not an integer or lies outside -32768 to
            // 32767, which stops the save before any request. Empty text also throws; only null
            // gives 0.
            this.info.Model = Convert.ToInt16(textModel.Text);
            this.info.Color = textColor.Text;
            this.info.Plates = textPlates.Text;
            this.info.Line = textLine.Text;
            this.info.Displacement = textDisplacement.Text;
            this.info.BodyWork = textBodyWork.Text;
            this.info.Capacity = Convert.ToInt16(textCapacity.Text);
            this.info.TransitLicense = textTransitLicense.Text;
            this.info.Chassis = textChassis.Text;
            this.info.Engine = textEngine.Text;
            VehicleServiceAccess vehicleEdit = new VehicleServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };

            // The toast and navigation run before EditVehicle is awaited, so they show even if the
            // service refuses the change.
            Toast.MakeText(_activity, "Se edito el vehículo ", ToastLength.Long).Show();
            _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            APIResponse<bool> propertyEditResponse = await vehicleEdit.EditVehicle(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

        }

        private void spinnerVehicle_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;

            // Positions follow the order of the spinnerVehicle resource; any other position leaves
            // vehicleTypes unchanged.
            switch (e.Position)
            {
                case 0:
                    {
                        info.vehicleTypes = VehicleTypes.Automovil;
                        break;
                    }
                case 1:
                    {
                        info.vehicleTypes = VehicleTypes.Bus;
                        break;
                    }
                case 2:
                    {
                        info.vehicleTypes = VehicleTypes.Camion;
                        break;
                    }
                case 3:
                    {
                        info.vehicleTypes = VehicleTypes.Camioneta;
                        break;
                    }
            }

        }

        private void spinnerService_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;

            // Positions follow the order of the spinnerServices resource: 0 is Public, 1 is
            // Private.
            switch (e.Position)
            {
                case 0:
                    {
                        info.Service = ServiceType.Public;
                        break;
                    }
                case 1:
                    {
                        info.Service = ServiceType.Private;
                        break;
                    }
            }

        }
       
            private void spinnerGas_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            // Positions follow the order of the gasSpinner resource; a position above 4 leaves Gas
            // unchanged.
            switch (e.Position)
            {
                case 0:
                    {
                        info.Gas = GasType.Gasoline;
                        break;
                    }
                case 1:
                    {
                        info.Gas = GasType.Diesel;
                        break;
                    }
                case 2:
                    {
                        info.Gas = GasType.Electric;
                        break;
                    }
                case 3:
                    {
                        info.Gas = GasType.Gas;
                        break;
                    }
                case 4:
                    {
                        info.Gas = GasType.ACPM;
                        break;
                    }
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

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            // The group header reuses the pet header layout and shows only the plates.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.PetHeader, parent, false);
            Vehicle Vehicle = listGroup[groupPosition];
            TextView txt1 = view.FindViewById<TextView>(Resource.Id.petHeader);
            txt1.Text = Vehicle.Plates;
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
