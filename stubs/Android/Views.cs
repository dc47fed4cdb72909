// Stand-in for the Android host: views, view groups, the layout inflater and animations. Views
// keep their state (text, background, image url, animation) so that the device can print them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Views.Animations;

namespace Android.Views
{
	/// <summary>
	/// Views form a tree through ViewGroup.AddView; id lookups walk it depth first, and
	/// backgrounds, animations and layouts are resolved from the device's resources and recorded.
	/// </summary>
	public class View : Java.Lang.Object
	{
		public View(Context context) { Context = context; }

		public Context Context { get; }
		public int Id { get; set; }
		public ViewGroup Parent { get; internal set; }
		/// <summary>The background as the device prints it: a resource name or a colour.</summary>
		public string Background { get; internal set; }
		public Animation Animation { get; private set; }

		public event EventHandler Click;

		public bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			return Click != null;
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)Find(id);
		}

		internal virtual View Find(int id)
		{
			return Id == id && id != 0 ? this : null;
		}

		public void SetBackgroundResource(int resid)
		{
			Background = Context.Device.Resources.Reference(resid);
		}

		public void SetBackgroundColor(Color color)
		{
			Background = color.ToString();
		}

		public void StartAnimation(Animation animation)
		{
			Animation = animation;
		}

		/// <summary>What the device prints after the kind and id: text, state, colours.</summary>
		internal virtual string Describe()
		{
			var parts = new List<string>();
			if (Background != null) parts.Add("background=" + Background);
			if (Animation != null) parts.Add("animation=" + Animation.Name);
			return string.Join(" ", parts);
		}

		internal virtual IEnumerable<View> Children => Array.Empty<View>();
	}

	public class ViewGroup : View
	{
		internal readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context) { }

		public int ChildCount => children.Count;

		public View GetChildAt(int index) { return index >= 0 && index < children.Count ? children[index] : null; }

		/// <summary>
		/// This stub makes no check on the child's existing parent, unlike Android, which throws
		/// when the child already has one.
		/// </summary>
		public void AddView(View child)
		{
			child.Parent = this;
			children.Add(child);
		}

		public void RemoveAllViews()
		{
			children.Clear();
		}

		internal override View Find(int id)
		{
			var found = base.Find(id);
			for (int i = 0; found == null && i < children.Count; i++)
			{
				found = children[i].Find(id);
			}
			return found;
		}

		internal override IEnumerable<View> Children => children;
	}

	/// <summary>Builds view trees from the app's Resources/layout files.</summary>
	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;

		public LayoutInflater(Context context) { this.context = context; }

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var view = context.Device.Resources.Inflate(context, resource);
			if (root != null && attachToRoot)
			{
				root.AddView(view);
			}
			// Returns the inflated view even when it was attached, whereas Android returns root in
			// that case.
			return view;
		}
	}
}

namespace Android.Views.Animations
{
	public enum RepeatMode { Restart = 1, Reverse = 2 }

	public class Animation : Java.Lang.Object
	{
		public const int Infinite = -1;
		internal Animation(string name) { Name = name; }
		internal string Name { get; }
		public RepeatMode RepeatMode { get; set; }
		public int RepeatCount { get; set; }
	}

	public static class AnimationUtils
	{
		public static Animation LoadAnimation(Context context, int id)
		{
			return new Animation(context.Device.Resources.AnimationName(id));
		}
	}
}
