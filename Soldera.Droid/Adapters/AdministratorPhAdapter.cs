/*
 * Binds a list of Ph records to list rows in one of two layouts, chosen by the isShort flag given
 * to the constructor. The full layout shows the name plus parking and property counts. The short
 * layout shows the name and an unread message count taken from MsgLst. In the short layout each
 * row render starts background fetches that replace MsgLst and guardLst. When the unread count
 * differs, the message fetch calls NotifyDataSetChanged, which ActualizarMensajes posts to the UI
 * thread so the rows are drawn again with the new count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Soldera.Models.Phs;

namespace Soldera.Droid.Adapters
{
	public class AdministratorPhAdapter : BaseAdapter
	{
		List<Ph> lstPhs;
		Activity _activity;
		/// <summary>
		/// Stays false with the two-argument constructor, which selects the full layout.
		/// </summary>
		bool isShort;
		List<Message> MsgLst = new List<Message>();
		List<GuardRequest> guardLst = new List<GuardRequest>();

		public AdministratorPhAdapter(Activity activity, List<Ph> phs)
		{
			_activity = activity;
			lstPhs = phs;
			
		}
		public AdministratorPhAdapter(Activity activity, List<Ph> phs, bool isShort)
		{
			_activity = activity;
			lstPhs = phs;
			this.isShort = isShort;

		}

		public override int Count
		{
			get
			{
				return lstPhs.Count;
			}
		}

		/// <summary>
		/// Returns null for every position, so callers use GetItemPorIndex to get the Ph itself.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}
		public Ph GetItemPorIndex(int position)
		{
			return lstPhs[position];
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if (!isShort)
			{
				View item = _activity.LayoutInflater.Inflate(Resource.Layout.consulting_admin_ph_item, parent, false);
				var ph = lstPhs[position];
				item.FindViewById<TextView>(Resource.Id.tesxtConsultingAdminPh).Text = ph.Name;

				// The += appends to the label text in the layout. Each call inflates a new view,
				// so the text is the label plus one value and does not grow across renders.
				item.FindViewById<TextView>(Resource.Id.numTotalParkings).Text += " " + ph.ParkingSpotsQuantity;
				item.FindViewById<TextView>(Resource.Id.numTotalProperties).Text += " " + ph.PropertyQuantiy;
				return item;
			}
			else
			{
				View item = _activity.LayoutInflater.Inflate(Resource.Layout.consulting_admin_ph_itemt_short, parent, false);
				var ph = lstPhs[position];
				item.FindViewById<TextView>(Resource.Id.tesxtConsultingAdminPh).Text = ph.Name;
				// These calls are not awaited, so the count below uses the lists from the last
				// fetch that finished. On the first render both lists are empty and the count
				// shows 0 until the messages come and the rows are drawn again.
				getMessages();
				getBinnacle();
				int unreadMessages = MsgLst.Count(x => x.HasUnRead(SolderaApp.currentUser.UserId));
				int preselectedRequests = guardLst.Count(y => (y.State == GuardRequestStates.PreselectedAccepted || y.State == GuardRequestStates.PreselectedPending));
				item.FindViewById<TextView>(Resource.Id.numUnreadMessage).Text = unreadMessages.ToString();
				return item;
			}
			
		}

		/// <summary>
		/// Each short-row render calls this, and a redraw calls it again. Redrawing only on a
		/// changed count is what ends that cycle: the fetch after a redraw finds the same count and
		/// stops.
		/// </summary>
		private async void getMessages()
		{
			//Message
			var messages = await SolderaApp.GetUserMessages();
			// Draws the rows again only when the unread count has changed.
			bool changed = messages.Count(x => x.HasUnRead(SolderaApp.currentUser.UserId)) != MsgLst.Count(x => x.HasUnRead(SolderaApp.currentUser.UserId));
			MsgLst = messages;
			if (changed)
			{
				NotifyDataSetChanged();
			}

		}
		/// <summary>
		/// Replaces guardLst without asking for a redraw, so new guard requests show only on the
		/// next render.
		/// </summary>
		private async void getBinnacle()
		{
			var guardRequests = await SolderaApp.GetResidentGuardRequests();
			guardLst = guardRequests;
		}

		public override long GetItemId(int position)
		{
			return 0;
		}

		/// <summary>
		/// Routes every refresh through RunOnUiThread, so the base call runs on the UI thread
		/// whichever thread calls it.
		/// </summary>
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
