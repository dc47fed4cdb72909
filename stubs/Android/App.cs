// Stand-in for the Android host: activities, intents, bundles and contexts, with the lifecycle
// that the device (Device.cs) drives. Only the members that the app calls.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public void PutString(string key, string value) { values[key] = value; }

		public string GetString(string key)
		{
			values.TryGetValue(key, out var value);
			return value;
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android.Content.Res
{
	/// <summary>The app's Assets folder, as the device packs it (embedded in the app).</summary>
	public class AssetManager : Java.Lang.Object
	{
		internal AssetManager(ResourceTable table) { Table = table; }
		internal ResourceTable Table { get; }
	}
}

namespace Android.Content
{
	public class Intent : Java.Lang.Object
	{
		public Bundle Extras { get; private set; }

		public Intent PutExtra(string name, string value)
		{
			(Extras ??= new Bundle()).PutString(name, value);
			return this;
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public abstract class Context : Java.Lang.Object
	{
		internal Device Device { get; set; }
		/// <summary>
		/// Each read builds a new AssetManager, unlike Android, where a context keeps handing back
		/// the same one.
		/// </summary>
		public AssetManager Assets => new AssetManager(Device.Resources);
	}
}

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public string Label { get; set; }
		public string Theme { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	public class Activity : Context
	{
		Activity caller;
		int requestCode = -1;
		Result resultCode = Result.Canceled;
		Intent resultData;

		public Intent Intent { get; set; }
		/// <summary>
		/// Each read builds a new LayoutInflater, unlike Android, where an activity returns its
		/// window's single inflater.
		/// </summary>
		public LayoutInflater LayoutInflater => new LayoutInflater(this);
		public bool IsFinishing { get; private set; }
		internal View ContentView { get; private set; }

		internal void Create(Device device, Intent intent, Activity caller, int requestCode)
		{
			Device = device;
			Intent = intent ?? new Intent();
			this.caller = caller;
			this.requestCode = requestCode;
			OnCreate(null);
		}

		protected virtual void OnCreate(Bundle savedInstanceState) { }

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

		internal void DeliverResult(int requestCode, Result resultCode, Intent data)
		{
			OnActivityResult(requestCode, resultCode, data);
		}

		/// <summary>Back: by default the activity finishes with Result.Canceled.</summary>
		public virtual void OnBackPressed() { Finish(); }

		public void SetContentView(int layoutResID)
		{
			ContentView = LayoutInflater.Inflate(layoutResID, null, false);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return ContentView?.FindViewById<T>(id);
		}

		public void StartActivity(Type type) { Device.StartActivity(type, null, null, -1); }

		public void StartActivityForResult(Type type, int requestCode) { Device.StartActivity(type, null, this, requestCode); }

		public void SetResult(Result resultCode) { SetResult(resultCode, null); }

		public void SetResult(Result resultCode, Intent data)
		{
			this.resultCode = resultCode;
			resultData = data;
		}

		public virtual void Finish()
		{
			if (IsFinishing) return;
			IsFinishing = true;
			Device.Finished(this);
			if (caller != null && requestCode >= 0)
			{
				var to = caller;
				Device.Post(() => to.DeliverResult(requestCode, resultCode, resultData));
			}
		}

		public void RunOnUiThread(Action action) { Device.RunOnUiThread(action); }
	}
}
