/*
 * Shows one group per vehicle, headed by its plates, whose only child is an edit form bound to
 * that vehicle. Spinner changes write type, service and fuel straight into the vehicle. The edit
 * button copies the text fields into it and sends it with EditVehicle, and the delete button asks
 * for confirmation before calling DeleteVehicle. Both calls use the signed-in user's first Ph. On
 * success they start PropertiesActivity again with request code 3 instead of updating this list in
 * place. Every row view is inflated fresh.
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
    /// <summary>
    /// Expandable list of vehicles: each vehicle is one group whose single child is an edit form
    /// with three spinners, eleven text fields, and edit and delete buttons.
    /// </summary>
    class VehicleExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        /// <summary>
        /// The very list the caller passed in, held by reference, so changes the handlers make to
        /// its vehicles show in the caller's list too.
        /// </summary>
        List<Vehicle> listGroup;
        /// <summary>
        /// Used for inflating rows, building dialogs and toasts, and starting PropertiesActivity
        /// after a successful edit or delete.
        /// </summary>
        Activity _activity;
        Spinner typeVehicle;
        Spinner typeService;
        Spinner typeGas;

        /// <summary>
        /// The list must not be null, because GroupCount and both view methods index into it.
        /// </summary>
        public VehicleExpandableAdapter(Activity activity, List<Vehicle> listGroup)
        {
            _activity = activity;
            this.listGroup = listGroup;
        }

        /// <summary>
        /// Children, like groups, return no object; the views read listGroup directly by position
        /// instead.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }

        /// <summary>
        /// Child ids are just positions within the group, which is consistent with HasStableIds
        /// being false.
        /// </summary>
        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }

        /// <summary>
        /// convertView is ignored and a new form is inflated on every call. Each handler below is
        /// therefore attached to fresh views and never stacks up on a reused one.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var headerInfo = listGroup[groupPosition];
            // The handlers get the list entry itself, so edit, delete and spinner changes alter
            // this row's vehicle in listGroup.

            View view = _activity.LayoutInflater.Inflate(Resource.Layout.VehiclesItem, parent, false);
            var tipoVehiculo = view.FindViewById<Spinner>(Resource.Id.spinnerVehicle);
            // This handler is wired before the selection below is set, so the first ItemSelected
            // writes the shown position back. For example, a vehicleTypes of value 3 selects
            // position 2, and the handler maps position 2 to Camion.
            tipoVehiculo.ItemSelected += (sender, e) => spinnerVehicle_ItemSelected(headerInfo, sender, e);
            // Entries come from the spinnerVehicle string array, whose order must match the switch
            // in spinnerVehicle_ItemSelected.
            var adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.spinnerVehicle, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            tipoVehiculo.Adapter = adapter;
            // The three enums are taken as starting at 1 and the spinners at 0, so a vehicleTypes
            // of 2 selects position 1. A value of 0 gives -1.
            tipoVehiculo.SetSelection((int)headerInfo.vehicleTypes - 1);

            var servicio = view.FindViewById<Spinner>(Resource.Id.spinnerService);
            // Setting the adapter and selection after wiring ItemSelected lets the spinner fire
            // this handler, which writes the matching value back into the vehicle.
            servicio.ItemSelected += (sender, e) => spinnerService_ItemSelected(headerInfo, sender, e);
            var adapter1 = ArrayAdapter.CreateFromResource(_activity, Resource.Array.spinnerServices, Android.Resource.Layout.SimpleSpinnerItem);
            adapter1.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            servicio.Adapter = adapter1;
            // A Service of value 2 selects position 1, which the handler maps to Private.
            servicio.SetSelection((int)headerInfo.Service - 1);

            var gas = view.FindViewById<Spinner>(Resource.Id.spinnerGasVehicle);
            gas.ItemSelected += (sender, e) => spinnerGas_ItemSelected(headerInfo, sender, e);
            var adapter2 = ArrayAdapter.CreateFromResource(_activity, Resource.Array.gasSpinner, Android.Resource.Layout.SimpleSpinnerItem);
            adapter2.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            gas.Adapter = adapter2;
            // A Gas of value 5 selects position 4, the last one, which the handler maps to ACPM.
            gas.SetSelection((int)headerInfo.Gas - 1);

            var btEdit = view.FindViewById<ImageButton>(Resource.Id.editVehicleBtn);
            var btDelete = view.FindViewById<ImageButton>(Resource.Id.deleteVehicleBtn);
            var textBrand = view.FindViewById<EditText>(Resource.Id.textBrandVehicle);
            var textModel = view.FindViewById<EditText>(Resource.Id.textModelVehicle);
            var textColor = view.FindViewById<EditText>(Resource.Id.textColorVehicle);
            var textPlates = view.FindViewById<EditText>(Resource.Id.textPlatesVehicle);
            var textLine = view.FindViewById<EditText>(Resource.Id.textLineVehicle);
            var textDisplacement = view.FindViewById<EditText>(Resource.Id.textDisplacementVehicle);
            var textBodyWork = view.FindViewById<EditText>(Resource.Id.textBodyWorkVehicle);
            var textCapacity = view.FindViewById<EditText>(Resource.Id.textCapacityVehicle);
            var textTransitLicense = view.FindViewById<EditText>(Resource.Id.textTrasitLicenseVehicle);
            var textChassis = view.FindViewById<EditText>(Resource.Id.textChasisVehicle);
            var textEngine = view.FindViewById<EditText>(Resource.Id.textEnginerVehicle);
            // The fields start from the vehicle's current values, and the user edits them in
            // place.
            textBrand.Text = headerInfo.Brand;
            // Model and Capacity are numbers shown as text; on save they are parsed back as Int16.
            textModel.Text = headerInfo.Model.ToString();
            textColor.Text = headerInfo.Color;
            textPlates.Text = headerInfo.Plates;
            textLine.Text = headerInfo.Line;
            textDisplacement.Text = headerInfo.Displacement;
            textBodyWork.Text = headerInfo.BodyWork;
            textCapacity.Text = headerInfo.Capacity.ToString();
            textTransitLicense.Text = headerInfo.TransitLicense;
            textChassis.Text = headerInfo.Chassis;
            textEngine.Text = headerInfo.Engine;
            // The handler receives the EditText views, not their text, so it reads whatever is
            // typed at the moment of the click.
            btEdit.Click += (sender, e) => EditVehicle_Click(headerInfo, textBrand, textModel, textColor, textPlates, textLine, textDisplacement, textBodyWork, textCapacity, textTransitLicense, textChassis, textEngine);
            btDelete.Click += (sender, e) => DeleteVehicle_Click(headerInfo);

            return view;
        }

        /// <summary>
        /// Nothing is deleted until Eliminar is pressed; closing the dialog any other way leaves
        /// the vehicle untouched.
        /// </summary>
        private void DeleteVehicle_Click(Vehicle info)
        {
            Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(_activity);
            alert.SetTitle("Esta seguro!");
            alert.SetMessage("Al eliminar el Vehiculo la información no se puede recuperar");
            alert.SetNeutralButton("Eliminar", (c, d) =>
            {
                Delete(info);
            });
            alert.Show();
        }

        /// <summary>
        /// Sends the whole vehicle under the user's first Ph. listGroup is not changed here; the
        /// screen only refreshes through the newly started PropertiesActivity.
        /// </summary>
        private async void Delete(Vehicle info)
        {
            VehicleServiceAccess vehicleService = new VehicleServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };
            APIResponse<bool> response = await vehicleService.DeleteVehicle(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            // The toast and the return to PropertiesActivity happen only when the delete returns
            // true.
            if (response.Result == true)
            {
                Toast.MakeText(_activity, "Se elimino el vehiculo", ToastLength.Long).Show();
                // Starts a new PropertiesActivity, which reloads everything from the services; the
                // current screen is not finished here.
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }
        }

        private async void EditVehicle_Click(Vehicle info, EditText textBrand, EditText textModel, EditText textColor, EditText textPlates, EditText textLine, EditText textDisplacement, EditText textBodyWork, EditText textCapacity, EditText textTransitLicense, EditText textChassis, EditText textEngine)
        {
            // Text that is not an integer, lies outside -32768 to 32767 or is empty stops the save
            // before anything changes or any request is sent.
            short model, capacity;
            // For example, "2015" parses, while "2015.5" or "40000" shows the toast.
            if (!short.TryParse(textModel.Text, out model) || !short.TryParse(textCapacity.Text, out capacity))
            {
                Toast.MakeText(_activity, "El modelo y la capacidad deben ser números", ToastLength.Long).Show();
                return;
            }
            // From here the entry in listGroup is changed before the request is sent, and it stays
            // changed whatever the service answers.
            info.Brand = textBrand.Text;
            info.Model = model;
            info.Color = textColor.Text;
            info.Plates = textPlates.Text;
            info.Line = textLine.Text;
            info.Displacement = textDisplacement.Text;
            info.BodyWork = textBodyWork.Text;
            info.Capacity = capacity;
            info.TransitLicense = textTransitLicense.Text;
            info.Chassis = textChassis.Text;
            info.Engine = textEngine.Text;
            VehicleServiceAccess vehicleService = new VehicleServiceAccess(SolderaApp.PHAPIURL) { AuthToken = SolderaApp.ServiceAppSecret };

            // Success is judged by Result alone.
            APIResponse<bool> response = await vehicleService.EditVehicle(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            // The toast and navigation run only when the service takes the change.
            if (response.Result == true)
            {
                Toast.MakeText(_activity, "Se edito el vehículo ", ToastLength.Long).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }

        }

        /// <summary>
        /// Only the four car-like types can be chosen here. Bikes and motorbikes come from other
        /// adapters, so a vehicle can never be switched to either one from this form.
        /// </summary>
        private void spinnerVehicle_ItemSelected(Vehicle info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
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

        private void spinnerService_ItemSelected(Vehicle info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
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
       
            private void spinnerGas_ItemSelected(Vehicle info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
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

        /// <summary>
        /// Like the child view, a new header is inflated on every call and convertView is ignored.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            // The group header reuses the pet header layout and shows only the plates.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.PetHeader, parent, false);
            Vehicle vehicle = listGroup[groupPosition];
            TextView txtPlates = view.FindViewById<TextView>(Resource.Id.petHeader);
            txtPlates.Text = vehicle.Plates;
            return view;
        }

        /// <summary>
        /// Returning true lets the form inside each expanded group be tapped.
        /// </summary>
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override int GroupCount
        {
            // One group per vehicle, so an empty list shows no rows.
            get { return listGroup.Count; }
        }

        public override bool HasStableIds
        {
            // Ids are positions, which shift whenever the list changes, so they are not declared
            // stable.
            get { return false; }
        }
    }
}
