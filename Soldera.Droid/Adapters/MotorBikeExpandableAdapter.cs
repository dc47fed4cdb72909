/*
 * Binds a list of Vehicle records for motorbikes to an expandable list in which each group header
 * shows the plates and the one child row is a form with service-type and fuel spinners, ten text
 * fields and edit and delete buttons. GetChildView fills the form from listGroup[groupPosition]
 * and wires handlers that capture that same Vehicle. The spinners write Service and Gas straight
 * onto it. The edit handler parses Model and Capacity, copies every field and calls
 * VehicleServiceAccess.EditVehicle. Delete first asks for confirmation and then calls
 * DeleteVehicle. Both requests use the current user's first PhsResident PhId, and a true Result
 * shows a toast and starts PropertiesActivity with request code 3.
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
    /// <summary>
    /// Expandable list of motorbikes: each group row shows the plate and its single child is an
    /// editable form for the vehicle.
    /// </summary>
    class MotorBikeExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        /// <summary>
        /// The caller's list, held by reference. Group positions index into it, and the handlers
        /// change its Vehicle objects in place.
        /// </summary>
        List<Vehicle> listGroup;
        /// <summary>
        /// Supplies the inflater, the context for dialogs and toasts, and the launcher of
        /// PropertiesActivity.
        /// </summary>
        Activity _activity;
        Spinner serviceType;
        Spinner gasType;
        public MotorBikeExpandableAdapter(Activity activity, List<Vehicle> listGroup)
        {
            this._activity = activity;
            this.listGroup = listGroup;
        }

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
        /// Each motorbike expands to a single form row.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }
        /// <summary>
        /// The child form uses the row_car layout, so all control ids below come from that layout.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var item = listGroup[groupPosition];
            // The handlers get the list entry itself, so spinner and edit changes modify this
            // row's object in listGroup.
            var car = _activity.LayoutInflater.Inflate(Resource.Layout.row_car, parent, false);
            var spinner = car.FindViewById<Spinner>(Resource.Id.spinnerServiceType);
            // The handler is attached before the adapter and initial selection. The selection
            // Android reports for that position can run spinnerService_ItemSelected, which writes
            // back the same Service when positions match.
            spinner.ItemSelected += (sender, e) => spinnerService_ItemSelected(item, sender, e);
            // Service choices come from the serviceTypeArray string array.
            var adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.serviceTypeArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner.Adapter = adapter;
            // Spinner position equals the Service value minus one, matching serviceTypeArray
            // order.
            spinner.SetSelection((int)item.Service - 1);

            // The fuel spinner follows the same pattern with gastypeArray and
            // spinnerGas_ItemSelected.
            var spinner_gas = car.FindViewById<Spinner>(Resource.Id.spinnerGasType);
            spinner_gas.ItemSelected += (sender, e) => spinnerGas_ItemSelected(item, sender, e);
            var adapter_gas = ArrayAdapter.CreateFromResource(_activity, Resource.Array.gastypeArray, Android.Resource.Layout.SimpleSpinnerItem);
            adapter_gas.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinner_gas.Adapter = adapter_gas;
            // Spinner position equals the Gas value minus one; a Gas of 3 selects position 2,
            // which must line up with gastypeArray.
            spinner_gas.SetSelection((int)item.Gas - 1);

            // Edit and delete buttons for this row. Each gets one handler per inflation.
            var editMotorBike = car.FindViewById<ImageButton>(Resource.Id.btnEditCar);
            var deleteMotorBike = car.FindViewById<ImageButton>(Resource.Id.btnDeleteCar);
            // The edit handler reads this form's own fields.
            var textBrand = car.FindViewById<EditText>(Resource.Id.editBrand);
            var textModel = car.FindViewById<EditText>(Resource.Id.editModel);
            var textColor = car.FindViewById<EditText>(Resource.Id.editColor);
            var textPlates = car.FindViewById<EditText>(Resource.Id.editPlates);
            var textLine = car.FindViewById<EditText>(Resource.Id.editLine);
            var textDisplacement = car.FindViewById<EditText>(Resource.Id.editDisplacement);
            var textCapacity = car.FindViewById<EditText>(Resource.Id.editCapacity);
            var textTransitLicense = car.FindViewById<EditText>(Resource.Id.editTransitlicense);
            var textChassis = car.FindViewById<EditText>(Resource.Id.editChassis);
            var textEngine = car.FindViewById<EditText>(Resource.Id.editEngine);
            textBrand.Text = item.Brand;
            // Model and Capacity are numbers shown as text and parsed back on edit.
            textModel.Text = item.Model.ToString();
            textColor.Text = item.Color;
            textPlates.Text = item.Plates;
            textLine.Text = item.Line;
            textDisplacement.Text = item.Displacement;
            textCapacity.Text = item.Capacity.ToString();
            textTransitLicense.Text = item.TransitLicense;
            textChassis.Text = item.Chassis;
            textEngine.Text = item.Engine;
            // The lambda captures the ten EditText controls, so the edit reads the text present at
            // click time.
            editMotorBike.Click += (sender, e) => EditMotorBike_Click(item, textBrand, textModel, textColor, textPlates, textLine, textDisplacement, textCapacity, textTransitLicense, textChassis, textEngine);
            deleteMotorBike.Click += (sender, e) => DeleteMotorBike_Click(item);
            return car;
        }

        /// <summary>
        /// Maps the fuel spinner position onto Gas of the captured Vehicle; for example, position 3
        /// sets GasType.Gas. The value is only sent with the next edit.
        /// </summary>
        void spinnerGas_ItemSelected(Vehicle info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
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

        /// <summary>
        /// Maps the service spinner position onto Service of the captured Vehicle without
        /// contacting the service.
        /// </summary>
        void spinnerService_ItemSelected(Vehicle info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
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
        /// <summary>
        /// Builds a confirmation dialog whose single neutral "Eliminar" button is the only path to
        /// Delete.
        /// </summary>
        void DeleteMotorBike_Click(Vehicle info)
        {
            AlertDialog.Builder dialog = new AlertDialog.Builder(_activity);
            dialog.SetTitle("Esta seguro!");
            dialog.SetMessage("Al eliminar la moto la información no se puede recuperar");
            dialog.SetNeutralButton("Eliminar", delegate { Delete(info); });
            dialog.Show();
        }
        /// <summary>
        /// This is an async void method, so the dialog callback does not wait for the request to
        /// finish.
        /// </summary>
        async void Delete(Vehicle info)
        {
            var vhcServAcc = new VehicleServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };

            // Requires currentUser to have at least one PhsResident. The first one's PhId is sent
            // with the Vehicle to remove.
            APIResponse<bool> response =
                await vhcServAcc.DeleteVehicle(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

            // A false Result shows no message and does not navigate.
            if (response.Result)
            {
                Toast.MakeText(_activity, "Se Elimino la moto", ToastLength.Short).Show();
                // Returns to the properties screen with request code 3 only when deletion
                // succeeds.
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }

        }
        /// <summary>
        /// Runs on the edit button. It validates the numbers first, then writes the form onto the
        /// Vehicle and sends it.
        /// </summary>
        async void EditMotorBike_Click(Vehicle info, EditText textBrand, EditText textModel, EditText textColor, EditText textPlates, EditText textLine, EditText textDisplacement, EditText textCapacity, EditText textTransitLicense, EditText textChassis, EditText textEngine)
        {
            // Model and Capacity must parse as 16-bit integers; empty or non-numeric text is
            // refused before anything changes or the request is sent.
            short model, capacity;
            // The || short-circuits, so Capacity is parsed only after Model succeeds. "2019"
            // passes for Model, but "40000" fails for Capacity because it exceeds 32767, and the
            // whole edit stops there.
            if (!short.TryParse(textModel.Text, out model) || !short.TryParse(textCapacity.Text, out capacity))
            {
                Toast.MakeText(_activity, "El modelo y la capacidad deben ser números", ToastLength.Short).Show();
                return;
            }
            // The Vehicle in listGroup is updated before the request, and it keeps these values
            // even when the service returns false.
            info.Brand = textBrand.Text;
            info.Model = model;
            info.Color = textColor.Text;
            info.Plates = textPlates.Text;
            info.Line = textLine.Text;
            info.Displacement = textDisplacement.Text;
            info.Capacity = capacity;
            info.TransitLicense = textTransitLicense.Text;
            info.Chassis = textChassis.Text;
            info.Engine = textEngine.Text;
            // A new service access is created for each request, with the URL and auth token from
            // SolderaApp.
            var vhcServAcc = new VehicleServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };

            // The first PhsResident's PhId is sent along with the edited Vehicle.
            APIResponse<bool> response =
                await vhcServAcc.EditVehicle(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

            // Toast and navigation happen only when the edit succeeds.
            if (response.Result)
            {
                Toast.MakeText(_activity, "Se edito la moto", ToastLength.Short).Show();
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
        /// Ids are positions and shift when items are removed, which is why HasStableIds is false.
        /// </summary>
        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }
        /// <summary>
        /// Inflates a fresh row_bike header on every call and ignores convertView.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var group = _activity.LayoutInflater.Inflate(Resource.Layout.row_bike, parent, false);            
            var item = listGroup[groupPosition];
            TextView txtPlates = group.FindViewById<TextView>(Resource.Id.itembikePlate);
            // Group header shows only the plate, so two bikes with the same plates look identical.
            txtPlates.Text = item.Plates;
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
        /// Read live from listGroup, so an empty list shows no groups.
        /// </summary>
        public override int GroupCount
        {
            get
            {
                return listGroup.Count;
            }
        }
        /// <summary>
        /// Position-based ids are not stable across changes to the list.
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
