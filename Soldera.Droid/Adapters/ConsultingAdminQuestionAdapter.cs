/*
 * Binds a list of consulting questions to list rows, filling each row with the profession name,
 * the question text followed by its date, and a bar coloured by state. GetItem returns null and
 * GetItemId returns 0, so callers read the model through GetItemPorIndex. NotifyDataSetChanged
 * goes through ActualizarMensajes, which runs the base refresh on the activity's UI thread.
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

namespace Soldera.Droid.Adapters
{
	/// <summary>
	/// Administrator's question list. It uses the same states as the consultant list but with the
	/// colours swapped.
	/// </summary>
	public class ConsultingAdminQuestionAdapter : BaseAdapter
	{
		/// <summary>
		/// The caller's list is kept by reference, so items the caller adds or removes appear only
		/// after NotifyDataSetChanged.
		/// </summary>
		List<ConsultingQuestion> lstQuestions;
		Activity _activity;
		public ConsultingAdminQuestionAdapter(Activity activity, List<ConsultingQuestion> questions)
		{
			_activity = activity;
			lstQuestions = questions;
		}

		public override int Count
		{
			get
			{
				return lstQuestions.Count;
			}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}
		public ConsultingQuestion GetItemPorIndex(int position)
		{
			// Throws ArgumentOutOfRangeException for a position outside 0..Count-1.
			return lstQuestions[position];
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// convertView is ignored, so scrolling inflates a new row each time instead of
			// recycling one.
			View item = _activity.LayoutInflater.Inflate(Resource.Layout.consulting_my_question_item, parent, false);
			var question = lstQuestions[position];

			item.FindViewById<TextView>(Resource.Id.txtLastQuestionConsultingProffesion).Text = question.ConsultingProfession.Name;
			item.FindViewById<TextView>(Resource.Id.txtMostRecentQuestion).Text = question.Question + " " + question.Date;
			// Open and IncompleteAnswer show green, and Answered shows red. Any other state
			// keeps the layout's default bar.
			switch (question.State)
			{
				case ConsultingQuestionStates.Open:
				case ConsultingQuestionStates.IncompleteAnswer:
					item.FindViewById<FrameLayout>(Resource.Id.bar).SetBackgroundResource(Resource.Drawable.bg_green_gradient);
					break;
				case ConsultingQuestionStates.Answered:
					item.FindViewById<FrameLayout>(Resource.Id.bar).SetBackgroundResource(Resource.Drawable.bg_red_gradient);
					break;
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

				// Calls BaseAdapter's method, not the override, so this does not loop back into
				// ActualizarMensajes.
				base.NotifyDataSetChanged();
			});
		}
	}
}
