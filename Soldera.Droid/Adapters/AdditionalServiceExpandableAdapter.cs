/*
 * Shows each additional service as an expandable group. The group header names the company and the
 * service type. The single child row lets the user change both through spinners and send the
 * change to the backend. The spinner handlers write straight into the service object held in the
 * shared list, so the edit button sends whatever the spinners last selected. A successful edit
 * shows a toast and opens the properties activity with request code 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.App;
using Java.Util;
using Soldera.Models.Phs;
using Soldera.Droid.Activities.Propertie;
using Soldera.SA.PHSA;

namespace Soldera.Droid.Adapters
{
    class AdditionalServiceExpandableAdapter : BaseExpandableListAdapter
    {
        Context context;
        /// <summary>
        /// The list behind both the group headers and the child rows; a group position indexes it
        /// directly.
        /// </summary>
        List<AdditionalService> listGroup;
        Activity _activity;
        Spinner typeAS;
        Spinner typeCompany;

        public AdditionalServiceExpandableAdapter(Activity activity, List<AdditionalService> listGroup)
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
        /// Each group has exactly one child, the editor row, so childPosition can only be 0.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            Spinner Spinner;
            Spinner Spinner2;
            var listItem = listGroup[groupPosition];
            // The spinners and edit button act on this row's own service.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.ExpandableListAdditionalService, parent, false);
            Spinner = view.FindViewById<Spinner>(Resource.Id.typeSpiner);
            // The handler is attached before the adapter and selection are set, so setting the
            // selection below fires it and writes the stored value back into the service.
            Spinner.ItemSelected += (sender, e) => spinnerAS_ItemSelected(listItem, sender, e);
            // The entries come from a string array resource, and their order has to match the
            // positions handled in spinnerAS_ItemSelected.
            var Adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.typeAdditionalService, Android.Resource.Layout.SimpleSpinnerItem);
            Adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            Spinner.Adapter = Adapter;
            // The position is the stored type minus one: a stored value of 2 selects position 1,
            // which the handler maps back to Internet.
            Spinner.SetSelection((int)listItem.AdditionalServicesType - 1);
            Spinner2 = view.FindViewById<Spinner>(Resource.Id.spCompanyAS);
            Spinner2.ItemSelected += (sender, e) => spinnerCompany_ItemSelected(listItem, sender, e);
            var Adapter2 = ArrayAdapter.CreateFromResource(_activity, Resource.Array.CompanyAS, Android.Resource.Layout.SimpleSpinnerItem);
            Adapter2.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            Spinner2.Adapter = Adapter2;
            // The same offset applies to the company: a stored value of 3 selects position 2,
            // which spinnerCompany_ItemSelected turns into Movistar.
            Spinner2.SetSelection((int)listItem.Company - 1);
            ImageButton Edit = view.FindViewById<ImageButton>(Resource.Id.btEditAS);
            // The lambda captures this row's service, so the edit sends the object that this row's
            // spinners changed.
            Edit.Click += (sender, e) => EditAdditional_Click(listItem);
            return view;
        }
        /// <summary>
        /// The toast and the activity restart run only when the backend reports success.
        /// </summary>
        private async void EditAdditional_Click(AdditionalService info)
        {
            // A new client is built on each click, using the app-wide API URL and token.
            var api = new AdditionalServicesServiceAccess(SolderaApp.PHAPIURL)
            {
                AuthToken = SolderaApp.ServiceAppSecret
            };
            // The service is filed under the PhId of the current user's first resident entry.
            var request = await api.EditAdditionalService(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
            if (request.Result)
            {
                Toast.MakeText(_activity, "Se edito el servicio", ToastLength.Long).Show();
                _activity.StartActivityForResult(typeof(PropertiesActivity), 3);
            }
        }

        /// <summary>
        /// Maps a company spinner position back to a CompanyType. Positions outside 0..5 leave the
        /// stored company unchanged.
        /// </summary>
        private void spinnerCompany_ItemSelected(AdditionalService info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
            switch (e.Position)
            {
                case 0:
                    info.Company = CompanyType.Claro;
                    break;
                case 1:
                    info.Company = CompanyType.DirecTv;
                    break;
                case 2:
                    info.Company = CompanyType.Movistar;
                    break;
                case 3:
                    info.Company = CompanyType.SuperCable;
                    break;
                case 4:
                    info.Company = CompanyType.TigoUne;
                    break;
                case 5:
                    info.Company = CompanyType.otro;
                    break;
            }
        }

        /// <summary>
        /// Maps a type spinner position to a service type. Only positions 0..2 are handled, and any
        /// other position keeps the current type.
        /// </summary>
        private void spinnerAS_ItemSelected(AdditionalService info, object sender, AdapterView.ItemSelectedEventArgs e)
        {
            switch (e.Position)
            {
                case 0:
                    info.AdditionalServicesType = AdditionalServicesTypes.CableTv;
                    break;
                case 1:
                    info.AdditionalServicesType = AdditionalServicesTypes.Internet;
                    break;
                case 2:
                    info.AdditionalServicesType = AdditionalServicesTypes.InternetTv;
                    break;
            }
        }

        /// <summary>
        /// Groups expose no object, and their ids are their positions. Because HasStableIds is
        /// false, the list does not rely on those ids across data changes.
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
            // The header uses the same List row layout that AdditionalServiceAdapter fills.
            View view = _activity.LayoutInflater.Inflate(Resource.Layout.List, parent, false);
            var listItem = listGroup[groupPosition];
            txtTitle = view.FindViewById<TextView>(Resource.Id.lbTitle);
            // Enum values are formatted by name, for example "Movistar Internet".
            txtTitle.Text = string.Format("{0} {1}", listItem.Company, listItem.AdditionalServicesType);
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
