/*
 * Lists Message items as inbox rows, each a newly inflated view with the sender's name and surname
 * and the subject. A colored bar marks messages that HasUnRead reports as unread for the signed-in
 * user. Other code reads messages by position through GetItemPorIndex. NotifyDataSetChanged is
 * routed to the UI thread through ActualizarMensajes.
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
	public class MessagingInboxItemAdapter : BaseAdapter
	{
		List<Message> lstMessages;
		Activity _activity;
		public MessagingInboxItemAdapter(Activity activity, List<Message> messages)
		{
			_activity = activity;
			lstMessages = messages;

		}

		public override int Count
		{
			get
			{
				return lstMessages.Count;
			}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}
		public Message GetItemPorIndex(int position)
		{
			return lstMessages[position];
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View item = _activity.LayoutInflater.Inflate(Resource.Layout.consulting_message_item, parent, false);
			var message = lstMessages[position];

			// FromUser must be set for every message, or this line throws.
			item.FindViewById<TextView>(Resource.Id.txtSenderMessage).Text = message.FromUser.Name + " " + message.FromUser.Surname;

			item.FindViewById<TextView>(Resource.Id.txtSubjectMessage).Text = message.Subject;
			// Both branches set the bar, so each row shows its own read state rather than the
			// layout default.
			if (message.HasUnRead(SolderaApp.currentUser.UserId))
			{
				item.FindViewById<FrameLayout>(Resource.Id.bar).SetBackgroundResource(Resource.Drawable.bg_red_gradient);
			}
			else
			{
				item.FindViewById<FrameLayout>(Resource.Id.bar).SetBackgroundResource(Resource.Drawable.bg_transparent);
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
