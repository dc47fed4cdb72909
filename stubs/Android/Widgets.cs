// Stand-in for the Android host: the widgets, adapters and toasts that the app uses. Lists draw
// a row per adapter item through the adapter, as Android's do; no scrolling or recycling.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
	public class TextView : View
	{
		string text;

		public TextView(Context context) : base(context) { }

		public string Text
		{
			get { return text ?? ""; }
			set { text = value; }
		}

		public string TextColor { get; private set; }

		public void SetTextColor(Color color)
		{
			TextColor = color.ToString();
		}

		internal override string Describe()
		{
			var more = base.Describe();
			return "\"" + Text + "\"" + (TextColor != null ? " color=" + TextColor : "") + (more.Length > 0 ? " " + more : "");
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }

		/// <summary>The url that Picasso loaded into this view.</summary>
		public string ImageUrl { get; internal set; }

		internal override string Describe()
		{
			return ((ImageUrl != null ? "image=" + ImageUrl + " " : "") + base.Describe()).Trim();
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(View view, int position) { View = view; Position = position; }
			public View View { get; }
			public int Position { get; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(View view, int position) { View = view; Position = position; }
			public View View { get; }
			public int Position { get; }
		}
	}

	public class ListView : AdapterView
	{
		BaseAdapter adapter;

		public ListView(Context context) : base(context) { }

		public event EventHandler<ItemClickEventArgs> ItemClick;

		public BaseAdapter Adapter
		{
			get { return adapter; }
			set
			{
				if (adapter != null) adapter.Changed -= Draw;
				adapter = value;
				if (adapter != null) adapter.Changed += Draw;
				Draw();
			}
		}

		void Draw()
		{
			RemoveAllViews();
			for (int i = 0; adapter != null && i < adapter.Count; i++)
			{
				AddView(adapter.GetView(i, null, this));
			}
		}

		/// <summary>A tap on row position, as a user's click.</summary>
		public bool PerformItemClick(int position)
		{
			ItemClick?.Invoke(this, new ItemClickEventArgs(GetChildAt(position), position));
			return ItemClick != null;
		}
	}

	public class ExpandableListView : ViewGroup
	{
		BaseExpandableListAdapter adapter;
		readonly HashSet<int> expanded = new HashSet<int>();
		/// <summary>For each row on screen: its group, and its child position or -1 for the group row.</summary>
		internal readonly List<(int Group, int Child)> rows = new List<(int, int)>();

		public ExpandableListView(Context context) : base(context) { }

		public void SetAdapter(BaseExpandableListAdapter adapter)
		{
			if (this.adapter != null) this.adapter.Changed -= Draw;
			this.adapter = adapter;
			expanded.Clear();
			adapter.Changed += Draw;
			Draw();
		}

		public bool IsGroupExpanded(int groupPos) { return expanded.Contains(groupPos); }

		public bool ExpandGroup(int groupPos)
		{
			if (adapter == null || groupPos < 0 || groupPos >= adapter.GroupCount || !expanded.Add(groupPos)) return false;
			Draw();
			return true;
		}

		public bool CollapseGroup(int groupPos)
		{
			if (!expanded.Remove(groupPos)) return false;
			Draw();
			return true;
		}

		void Draw()
		{
			RemoveAllViews();
			rows.Clear();
			for (int g = 0; adapter != null && g < adapter.GroupCount; g++)
			{
				bool isExpanded = expanded.Contains(g);
				AddView(adapter.GetGroupView(g, isExpanded, null, this));
				rows.Add((g, -1));
				int count = isExpanded ? adapter.GetChildrenCount(g) : 0;
				for (int c = 0; c < count; c++)
				{
					AddView(adapter.GetChildView(g, c, c == count - 1, null, this));
					rows.Add((g, c));
				}
			}
		}
	}

	public class Spinner : AdapterView
	{
		BaseAdapter adapter;

		public Spinner(Context context) : base(context) { }

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public int SelectedItemPosition { get; private set; } = -1;

		public BaseAdapter Adapter
		{
			get { return adapter; }
			set
			{
				adapter = value;
				SelectedItemPosition = adapter != null && adapter.Count > 0 ? 0 : -1;
			}
		}

		/// <summary>A valid position becomes the selection and raises ItemSelected; any other raises nothing.</summary>
		public void SetSelection(int position)
		{
			if (adapter == null || position < 0 || position >= adapter.Count) return;
			SelectedItemPosition = position;
			// Raised at once, and again for a position that is already selected. Android delivers
			// it after layout, only when the selection changes, and also for the first selection,
			// which setting Adapter here never raises.
			ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, position));
		}

		internal override string Describe()
		{
			if (SelectedItemPosition < 0) return "[]";
			return "[" + (adapter as ArrayAdapter)?.Items[SelectedItemPosition] + "] (" + SelectedItemPosition + " of " + adapter.Count + ")";
		}
	}

	public abstract class BaseAdapter : Java.Lang.Object
	{
		internal event Action Changed;

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public virtual void NotifyDataSetChanged()
		{
			// Redraws the bound list at once through Changed; Android only refreshes it at the
			// next layout pass.
			Changed?.Invoke();
		}
	}

	public class ArrayAdapter : BaseAdapter
	{
		readonly Context context;

		ArrayAdapter(Context context, IList<string> items)
		{
			this.context = context;
			Items = items;
		}

		internal IList<string> Items { get; }

		public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId)
		{
			// textViewResId is ignored here: rows are plain TextViews from GetView, where Android
			// inflates that layout.
			return new ArrayAdapter(context, context.Device.Resources.StringArray(textArrayResId));
		}

		/// <summary>
		/// Does nothing in this stub; Android uses this layout for the drop-down rows.
		/// </summary>
		public void SetDropDownViewResource(int resource) { }

		public override int Count => Items.Count;

		/// <summary>
		/// Always null in this stub; Android's ArrayAdapter returns the item at position.
		/// </summary>
		public override Java.Lang.Object GetItem(int position) { return null; }

		public override long GetItemId(int position) { return position; }

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			return new TextView(context) { Text = Items[position] };
		}
	}

	public abstract class BaseExpandableListAdapter : Java.Lang.Object
	{
		internal event Action Changed;

		public abstract int GroupCount { get; }
		public abstract bool HasStableIds { get; }
		public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
		public abstract long GetChildId(int groupPosition, int childPosition);
		public abstract int GetChildrenCount(int groupPosition);
		public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
		public abstract Java.Lang.Object GetGroup(int groupPosition);
		public abstract long GetGroupId(int groupPosition);
		public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
		public abstract bool IsChildSelectable(int groupPosition, int childPosition);

		public virtual void NotifyDataSetChanged()
		{
			Changed?.Invoke();
		}
	}

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		readonly Context context;
		readonly string text;

		Toast(Context context, string text)
		{
			this.context = context;
			this.text = text;
		}

		public static Toast MakeText(Context context, string text, ToastLength duration)
		{
			// duration is ignored in this stub; Android shows the toast for the short or long
			// time.
			return new Toast(context, text);
		}

		public void Show() { context.Device.ShowToast(text); }
	}
}
