/*
 * Fills a professions list with one freshly inflated row per ConsultingProfession. Each row gets
 * an icon loaded by Picasso, a bar colored by row parity, the name, a consultant count and up to
 * three sub-profession names. Rows are read by index through GetItemPorIndex, since GetItem
 * returns null. NotifyDataSetChanged posts the base refresh to the UI thread through
 * ActualizarMensajes.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Soldera.Models.Consulting;
using Square.Picasso;

namespace Soldera.Droid.Adapters
{
	public class ConsultingAdminProfessionAdapter : BaseAdapter
	{
		List<ConsultingProfession> lstProfessions;
		Activity _activity;
		public ConsultingAdminProfessionAdapter(Activity activity, List<ConsultingProfession> professions)
		{
			_activity = activity;
			lstProfessions = professions;
		}

		public override int Count
		{
			get
			{
				return lstProfessions.Count;
			}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}
		/// <summary>
		/// Returns the profession at the position, and throws for an index outside the list.
		/// </summary>
		public ConsultingProfession GetItemPorIndex(int position)
		{
			return lstProfessions[position];
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View item = _activity.LayoutInflater.Inflate(Resource.Layout.consulting_admin_home_item, parent, false);
			var profession = lstProfessions[position];
			// Replacing "Brown/" with "White/" loads the white variant at the same path, so
			// ".../Brown/x.png" becomes ".../White/x.png". A URL without "Brown/" is loaded
			// unchanged, and a null Icon throws here.
			Picasso.With(_activity).Load(profession.Icon.Replace("Brown/", "White/")).Into(item.FindViewById<ImageView>(Resource.Id.imgConsultingAProfessionIcon));
			// Rows at positions 0, 2, 4 and so on get the blue gradient. Odd rows keep the bar
			// background the layout defines.
			if(position % 2 == 0)
			{
				item.FindViewById<View>(Resource.Id.bar).SetBackgroundResource(Resource.Drawable.bg_blue_gradient);
			}
			item.FindViewById<TextView>(Resource.Id.txtConsultingAdminProfession).Text = profession.Name;
			// The count is followed by a fixed label, so 12 consultants shows "12 consultores".
			item.FindViewById<TextView>(Resource.Id.txtConsultingAHomeConsultantQty).Text = profession.TotalConsultants.ToString() + " consultores";
			// Shows at most the first three children and ignores the rest, so five children show
			// entries 0 to 2. Every branch sets all three slots, either to "-" plus a name or to
			// "", so no slot keeps the layout's text.
			if (profession.Children.Count>2)
			{
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession1).Text = "-" + profession.Children[0].Name.ToString();
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession2).Text = "-" + profession.Children[1].Name.ToString();
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession3).Text = "-" + profession.Children[2].Name.ToString();
			}
			else if (profession.Children.Count > 1)
			{
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession1).Text = "-" + profession.Children[0].Name.ToString();
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession2).Text = "-" + profession.Children[1].Name.ToString();
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession3).Text = "";
			}
			else if (profession.Children.Count > 0)
			{
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession1).Text = "-" + profession.Children[0].Name.ToString();
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession2).Text = "";
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession3).Text = "";
			}
			else
			{
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession1).Text = "";
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession2).Text = "";
				item.FindViewById<TextView>(Resource.Id.txtConsultingSubProfession3).Text = "";
			}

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
