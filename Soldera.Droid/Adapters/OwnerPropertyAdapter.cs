/*
 * Lists Property items as single-line rows that read "Ph name (code)". A property of a Ph named
 * "Torre A" with code "301" shows "Torre A (301)". Other code reads rows by position through
 * GetItemPorIndex. NotifyDataSetChanged is routed to the UI thread through ActualizarMensajes.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Soldera.Models.Phs;

namespace Soldera.Droid.Adapters
{
	public class OwnerPropertyAdapter:BaseAdapter
	{
		List<Property> lstProperties;
		Activity _activity;
		public OwnerPropertyAdapter(Activity activity, List<Property> properties)
		{
			_activity = activity;
			lstProperties = properties;

		}

		public override int Count
		{
			get
			{
				return lstProperties.Count;
			}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}
		public Property GetItemPorIndex(int position)
		{
			return lstProperties[position];
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View item = _activity.LayoutInflater.Inflate(Resource.Layout.property_item_ph_listview, parent, false);
			var property = lstProperties[position];

			// Every property needs its Ph set, or reading Ph.Name throws.
			item.FindViewById<TextView>(Resource.Id.txtPhItem).Text = String.Format("{0} ({1})",property.Ph.Name, property.Code);

			return item;
		}

		public override long GetItemId(int position)
		{
			return 0;
		}

		public override void NotifyDataSetChanged()
		{
			ActualizarMensajes();
		}
		public void ActualizarMensajes()
		{
			_activity.RunOnUiThread(() => {

				base.NotifyDataSetChanged();
			});
		}
	}
}
