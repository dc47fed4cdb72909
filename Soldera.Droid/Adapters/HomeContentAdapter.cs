/*
 * Renders home feed Content items in two alternating layouts. Even rows use home_item_listview
 * with the category color on the background frame and both titles. Odd rows use the inverted
 * layout, load the category icon into imgLogo and color it, the frame and the titles. Both then
 * load a picture into the background image and build a subtitle from a content-type prefix and the
 * category name. Title, date, abstract and an author line follow.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Soldera.Models.Content;
using Square.Picasso;

namespace Soldera.Droid.Adapters
{
	public class HomeContentAdapter : BaseAdapter
	{
		List<Content> lstContents;
		AppCompatActivity _activity;
		public HomeContentAdapter(AppCompatActivity activity, List<Content> contents)
		{
			_activity = activity;
			lstContents = contents;

		}

		public override int Count
		{
			get
			{
				return lstContents.Count;
			}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}
		public Content GetItemPorIndex(int position)
		{
			return lstContents[position];
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View item;
			var content = lstContents[position];

			// Starts as the category icon. Even rows keep it, so their background image is the
			// icon. Odd rows load it into imgLogo first and then switch to the thumbnail or the
			// category media.
			var logourl = content.ContentCategory.IconUrl;

			if (position % 2 == 0)
			{
				item = _activity.LayoutInflater.Inflate(Resource.Layout.home_item_listview, parent, false);
				// Color.ParseColor accepts forms such as "#RRGGBB" and "#AARRGGBB" and throws on a
				// string it cannot parse, so each category needs a valid Color.
				item.FindViewById<FrameLayout>(Resource.Id.frmBackgrounColor).SetBackgroundColor(Color.ParseColor(content.ContentCategory.Color));
				item.FindViewById<TextView>(Resource.Id.txtSubTitleTypeContent).SetTextColor(Color.ParseColor(content.ContentCategory.Color));
				item.FindViewById<TextView>(Resource.Id.txtTitleContent).SetTextColor(Color.ParseColor(content.ContentCategory.Color));

			}
			else
			{
				item = _activity.LayoutInflater.Inflate(Resource.Layout.home_item_inv_listview, parent, false);
				Picasso.With(_activity).Load(logourl).Into(item.FindViewById<ImageView>(Resource.Id.imgLogo));
				// The thumbnail is preferred. A null or empty ThumbnailUrl falls back to the
				// category's MediaUrl, which is loaded whatever its value.
				if (!String.IsNullOrEmpty(content.ThumbnailUrl))
				{
					logourl = content.ThumbnailUrl;
				}
				else
				{
					logourl = content.ContentCategory.MediaUrl;
				}
				item.FindViewById<TextView>(Resource.Id.txtSubTitleTypeContent).SetTextColor(Color.ParseColor(content.ContentCategory.Color));
				item.FindViewById<TextView>(Resource.Id.txtTitleContent).SetTextColor(Color.ParseColor(content.ContentCategory.Color));
				item.FindViewById<FrameLayout>(Resource.Id.frmBackgrounColorInv).SetBackgroundColor(Color.ParseColor(content.ContentCategory.Color));
				item.FindViewById<ImageView>(Resource.Id.imgLogo).SetBackgroundColor(Color.ParseColor(content.ContentCategory.Color));
			}
			Picasso.With(_activity).Load(logourl).Into(item.FindViewById<ImageView>(Resource.Id.imgCategorieBackground));
			// A type outside the four cases leaves the prefix empty, so the subtitle is just the
			// category name. A News item in category "Deportes" shows "NOTICIAS | Deportes".
			string contentType = string.Empty;
			switch (content.ContentType)
			{
				case Models.Content.ContentTypes.Clip:
					contentType = "CLIP | ";
					break;
				case Models.Content.ContentTypes.Ad:
					contentType = "PAUTA | ";
					break;
				case Models.Content.ContentTypes.Managment:
					contentType = "GESTIÓN | ";
					break;
				case Models.Content.ContentTypes.News:
					contentType = "NOTICIAS | ";
					break;
				default:
					break;
			}

			contentType += content.ContentCategory.Name;
			item.FindViewById<TextView>(Resource.Id.txtSubTitleTypeContent).Text = contentType;
			item.FindViewById<TextView>(Resource.Id.txtTitleContent).Text = content.Title;
			// Uses two-digit day and month and a four-digit year, separated by dots.
			item.FindViewById<TextView>(Resource.Id.txtPublicationDate).Text = content.Date.ToString("dd.MM.yyyy");
			item.FindViewById<TextView>(Resource.Id.txtContent).Text = content.Abstract;

			// The author line shows the signed-in user rather than a field of the content, with
			// name and surname joined directly after "Por:".
			item.FindViewById<TextView>(Resource.Id.txtAuthor).Text = "Por:" + SolderaApp.currentUser.Name + SolderaApp.currentUser.Surname;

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
