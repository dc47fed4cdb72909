// Stand-in for the Android support libraries: AppCompatActivity, AlertDialog.Builder and
// DialogFragment, shown as dialogs on the stand-in device (Device.cs).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.Support.V7.App
{
	public class AppCompatActivity : Android.App.Activity
	{
		/// <summary>
		/// Each read makes a new FragmentManager, unlike the support library, where an activity
		/// keeps a single one.
		/// </summary>
		public Android.Support.V4.App.FragmentManager SupportFragmentManager => new Android.Support.V4.App.FragmentManager(this);
	}

	public class AlertDialog : Dialog
	{
		internal AlertDialog(Context context) : base(context, true) { }

		internal string Title { get; set; }
		internal string Message { get; set; }
		internal readonly List<(string Text, int Which, EventHandler<DialogClickEventArgs> Handler)> Buttons = new List<(string, int, EventHandler<DialogClickEventArgs>)>();

		internal override string Describe()
		{
			var buttons = new List<string>();
			foreach (var b in Buttons) buttons.Add("[" + b.Text + "]");
			return "\"" + Title + "\" \"" + Message + "\" " + string.Join(" ", buttons);
		}

		internal override bool Press(string text)
		{
			foreach (var b in Buttons)
			{
				if (string.Equals(b.Text, text, StringComparison.OrdinalIgnoreCase))
				{
					Dismiss();
					b.Handler?.Invoke(this, new DialogClickEventArgs(b.Which));
					return true;
				}
			}
			return false;
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;

			public Builder(Context context) { dialog = new AlertDialog(context); }

			public Builder SetTitle(string title) { dialog.Title = title; return this; }

			public Builder SetMessage(string message) { dialog.Message = message; return this; }

			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Buttons.Add((text, -3, handler));
				return this;
			}

			public AlertDialog Show()
			{
				dialog.Show();
				return dialog;
			}
		}
	}
}

namespace Android.Support.V4.App
{
	public class FragmentManager : Java.Lang.Object
	{
		internal FragmentManager(Android.App.Activity activity) { Activity = activity; }
		internal Android.App.Activity Activity { get; }

		public FragmentTransaction BeginTransaction() { return new FragmentTransaction(Activity); }
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal FragmentTransaction(Android.App.Activity activity) { Activity = activity; }
		internal Android.App.Activity Activity { get; }
	}

	public class DialogFragment : Java.Lang.Object
	{
		FragmentDialog dialog;

		public bool Cancelable { get; set; } = true;
		public Android.App.Activity Activity { get; private set; }

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return null;
		}

		/// <summary>
		/// Shows the dialog at once and never commits the transaction. In the support library, Show
		/// adds the fragment to the transaction and commits it, so the dialog appears later.
		/// </summary>
		public void Show(FragmentTransaction transaction, string tag)
		{
			Activity = transaction.Activity;
			dialog = new FragmentDialog(this);
			dialog.Show();
		}

		public void Dismiss() { dialog?.Dismiss(); }

		class FragmentDialog : Dialog
		{
			readonly DialogFragment fragment;

			public FragmentDialog(DialogFragment fragment) : base(fragment.Activity, fragment.Cancelable)
			{
				this.fragment = fragment;
				Content = fragment.OnCreateView(fragment.Activity.LayoutInflater, null, null);
			}

			internal override string Describe() { return fragment.GetType().Name; }
		}
	}
}

namespace Android.Host
{
	/// <summary>A dialog over the activity that showed it: an alert or a dialog fragment.</summary>
	public abstract class Dialog : Java.Lang.Object
	{
		protected Dialog(Context context, bool cancelable)
		{
			Context = context;
			Cancelable = cancelable;
		}

		internal Context Context { get; }
		internal bool Cancelable { get; }
		internal View Content { get; set; }

		internal void Show() { Context.Device.ShowDialog(this); }

		public void Dismiss() { Context.Device.DismissDialog(this); }

		internal abstract string Describe();

		internal virtual bool Press(string text) { return false; }
	}
}
