/*
 * Drives an expandable list where each Resident is a group and has exactly one child, an edit
 * card. The group row shows the name. The card binds a gender spinner and text fields to the
 * resident and wires edit and delete buttons. Edit parses the age, writes the fields into the
 * Resident and sends it to the residents service. Delete first asks for confirmation in a dialog.
 * After a successful edit or delete, a toast shows and PropertiesActivity starts with request code
 * 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Soldera.Droid.Activities.Propertie;
using Soldera.Models.Phs;
using Soldera.Models.Requests;

namespace Soldera.Droid.Adapters
{
	internal class OldAdultExpandableAdapter : BaseExpandableListAdapter
	{
		private Context context;
		private List<Resident> listGroup;
		private Activity _activity;
		/// <summary>
		/// Overwritten on every child render, so it holds the last spinner inflated. The handlers
		/// capture the Resident, not this field.
		/// </summary>
		Spinner gendertype;

		public OldAdultExpandableAdapter(Activity activity, List<Resident> listGroup)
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
			// Every group has one child, the edit card, whatever the resident's data.
			return 1;
		}

		public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
		{
			var item = listGroup[groupPosition];
			// The handlers get the list element itself, so spinner and edit changes are written
			// straight into this card's resident in listGroup.
			// A new view is inflated on each call and convertView is ignored, so each card gets
			// exactly one set of handlers.
			View v = _activity.LayoutInflater.Inflate(Resource.Layout.oldAdultEditCardV, parent, false);
			gendertype = v.FindViewById<Spinner>(Resource.Id.spinnerGenderType);
			gendertype.ItemSelected += (sender, e) => spinnerOldAdult_ItemSelected(item, sender, e);
			var adapter = ArrayAdapter.CreateFromResource(_activity, Resource.Array.genderTypes, Android.Resource.Layout.SimpleSpinnerItem);
			adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
			gendertype.Adapter = adapter;
			// Subtracting one makes an enum value of 1 select the first entry of genderTypes.
			// spinnerOldAdult_ItemSelected maps positions 0, 1 and 2 back to Male, Female and
			// Other.
			gendertype.SetSelection((int)item.GenderType - 1);

			ImageButton edit = v.FindViewById<ImageButton>(Resource.Id.btnEditResident);
			ImageButton delete = v.FindViewById<ImageButton>(Resource.Id.btnDeleteResident);
			var textname = v.FindViewById<EditText>(Resource.Id.txtNameOldAdult);
			var textsurname = v.FindViewById<EditText>(Resource.Id.txtSurnameOldAdult);
			var textdocument = v.FindViewById<EditText>(Resource.Id.txtIDOldAdult);
			var textage = v.FindViewById<EditText>(Resource.Id.txtAgeOldAdult);
			var textphone = v.FindViewById<EditText>(Resource.Id.txtPhoneOldAdult);

			textname.Text = item.Name;
			textsurname.Text = item.Surname;
			textdocument.Text = item.Document;
			textage.Text = item.Age.ToString();
			textphone.Text = item.Phone;

			edit.Click += (sender, e) => editClick_Resident(item, textname, textsurname, textdocument, textage, textphone);
			delete.Click += (sender, e) => deleteClick_Resident(item);

			return v;
		}

		void deleteClick_Resident(Resident info)
		{
			Android.Support.V7.App.AlertDialog.Builder alertDelete = new Android.Support.V7.App.AlertDialog.Builder(_activity);
			alertDelete.SetTitle("Esta seguro!");
			alertDelete.SetMessage("Al eliminar el residente la información no se puede recuperar");
			// The neutral button is the only one set, so closing the dialog any other way deletes
			// nothing.
			alertDelete.SetNeutralButton("Eliminar", (c, ev) =>
			{
				Delete(info);

			});
			alertDelete.Show();
		}

		private async void Delete(Resident info)
		{
			var residentmodel = new Soldera.SA.PHSA.ResidentsServiceAccess(SolderaApp.PHAPIURL)
			{
				AuthToken = SolderaApp.ServiceAppSecret
			};
			//Result
			var result = await residentmodel.DeleteResident(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);

			if (result.Result)
			{
				Toast.MakeText(_activity, "Se elimino el residente", ToastLength.Long).Show();
				// StartActivityForResult delivers PropertiesActivity's result back to _activity
				// with this request code. A failed result gives no toast and no navigation.
				_activity.StartActivityForResult(typeof(PropertiesActivity), 3);
			}
		}
		void spinnerOldAdult_ItemSelected(Resident info, object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// Positions outside 0 to 2 leave GenderType unchanged.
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
				default:
					break;
			}
		}
		private async void editClick_Resident(Resident info, EditText textname, EditText textsurname, EditText textdocument, EditText textage, EditText textphone)
		{
			// Empty or non-numeric text and values outside -32768..32767 are refused before
			// anything changes.
			short age;
			if (!short.TryParse(textage.Text, out age))
			{
				Toast.MakeText(_activity, "La edad debe ser un número", ToastLength.Long).Show();
				return;
			}
			// The resident is changed before the service call, so the in-memory object keeps the
			// edits even when the call fails.
			info.Name = textname.Text;
			info.Surname = textsurname.Text;
			info.Document = textdocument.Text;
			info.Age = age;
			info.Phone = textphone.Text;
			var residentmodel = new Soldera.SA.PHSA.ResidentsServiceAccess(SolderaApp.PHAPIURL)
			{
				AuthToken = SolderaApp.ServiceAppSecret
			};

			//Result
			var result = await residentmodel.EditResident(SolderaApp.currentUser.PhsResident.FirstOrDefault().PhId, info);
			// The toast and navigation run only when the edit succeeds.
			if (result.Result)
			{
				Toast.MakeText(_activity, "Se edito el residente", ToastLength.Long).Show();
				_activity.StartActivityForResult(typeof(PropertiesActivity), 3);
			}
		}
		public override Java.Lang.Object GetGroup(int groupPosition)
		{
			return null;
		}

		public override long GetGroupId(int groupPosition)
		{
			// Group ids are plain positions. HasStableIds returns false, so the list does not rely
			// on them across data changes.
			return groupPosition;
		}

		/// <summary>
		/// Inflates the same header layout as OldAdultAdapter, so both lists show residents alike.
		/// </summary>
		public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
		{
			View v = _activity.LayoutInflater.Inflate(Resource.Layout.Property_OldAdult, parent, false);
			Resident headerInfo = listGroup[groupPosition];
			var subTitle = v.FindViewById<TextView>(Resource.Id.headerOldAdult);
			subTitle.Text = headerInfo.Name + " " + headerInfo.Surname;
			return v;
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
