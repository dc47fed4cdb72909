// Stand-in for the Android host: the app's resources as the device reads them, from the app's own
// Resources/ and Assets/ folders (embedded in the app) and the ids of its Resource class
// (Resources/Resource.designer.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
	public sealed class ResourceTable
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		static readonly Dictionary<string, string> kinds = new Dictionary<string, string>
		{
			["Animation"] = "anim", ["Array"] = "array", ["Color"] = "color",
			["Drawable"] = "drawable", ["Id"] = "id", ["Layout"] = "layout",
		};

		readonly Assembly app;
		readonly Dictionary<int, (string Kind, string Name)> names = new Dictionary<int, (string, string)>();
		readonly Dictionary<string, int> values = new Dictionary<string, int>();
		readonly Dictionary<string, string> files = new Dictionary<string, string>();

		public ResourceTable(Assembly app)
		{
			this.app = app;
			var resource = app.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
			foreach (var nested in resource.GetNestedTypes())
			{
				if (!kinds.TryGetValue(nested.Name, out var kind)) continue;
				foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					var value = (int)field.GetValue(null);
					names[value] = (kind, field.Name);
					values[kind + "/" + field.Name] = value;
				}
			}
			foreach (var name in app.GetManifestResourceNames())
			{
				files[name.Replace('\\', '/')] = name;
			}
		}

		XDocument Xml(string path)
		{
			if (!files.TryGetValue(path, out var name)) throw new FileNotFoundException("Resource file missing: " + path);
			using (var stream = app.GetManifestResourceStream(name))
			{
				return XDocument.Load(stream);
			}
		}

		string Name(int id, string kind)
		{
			if (names.TryGetValue(id, out var entry) && entry.Kind == kind) return entry.Name;
			throw new ArgumentException("No " + kind + " resource with id 0x" + id.ToString("x8"));
		}

		/// <summary>"@kind/name" of a resource id, as a view's background is printed.</summary>
		public string Reference(int id)
		{
			if (!names.TryGetValue(id, out var entry)) throw new ArgumentException("No resource with id 0x" + id.ToString("x8"));
			return "@" + entry.Kind + "/" + entry.Name;
		}

		public string IdName(int id)
		{
			return names.TryGetValue(id, out var entry) && entry.Kind == "id" ? entry.Name : null;
		}

		public string AnimationName(int id)
		{
			var name = Name(id, "anim");
			Xml("anim/" + name + ".xml");
			return name;
		}

		public IList<string> StringArray(int id)
		{
			var name = Name(id, "array");
			var array = files.Keys.Where(f => f.StartsWith("values/")).SelectMany(f => Xml(f).Root.Elements("string-array"))
				.FirstOrDefault(e => (string)e.Attribute("name") == name);
			if (array == null) throw new ArgumentException("String array missing from Resources/values: " + name);
			return array.Elements("item").Select(i => i.Value).ToList();
		}

		public bool HasAsset(string path)
		{
			return files.ContainsKey(path);
		}

		public View Inflate(Context context, int layoutId)
		{
			return Create(context, Xml("layout/" + Name(layoutId, "layout") + ".axml").Root);
		}

		View Create(Context context, XElement element)
		{
			View view;
			switch (element.Name.LocalName)
			{
				case "TextView": view = new TextView(context); break;
				case "EditText": view = new EditText(context); break;
				case "Button": view = new Button(context); break;
				case "ImageView": view = new ImageView(context); break;
				case "ImageButton": view = new ImageButton(context); break;
				case "Spinner": view = new Spinner(context); break;
				case "ListView": view = new ListView(context); break;
				case "ExpandableListView": view = new ExpandableListView(context); break;
				case "FrameLayout": view = new FrameLayout(context); break;
				case "View": view = new View(context); break;
				// Any element not listed above becomes a LinearLayout in this stub, whereas
				// Android's inflater throws for an unknown view class.
				default: view = new LinearLayout(context); break;
			}
			var id = (string)element.Attribute(android + "id");
			if (id != null)
			{
				var name = id.Substring(id.IndexOf('/') + 1);
				if (!values.TryGetValue("id/" + name, out var value)) throw new InvalidOperationException("Resource.Id lacks " + name);
				view.Id = value;
			}
			// Only android:id, text and background are read. Android also applies every other
			// attribute, such as sizes, visibility and input type, and resolves @string
			// references, while this stub keeps text exactly as written.
			var text = (string)element.Attribute(android + "text");
			if (text != null && view is TextView textView) textView.Text = text;
			view.Background = (string)element.Attribute(android + "background");
			foreach (var child in element.Elements())
			{
				((ViewGroup)view).AddView(Create(context, child));
			}
			return view;
		}
	}
}

namespace Android
{
	/// <summary>The framework's own resources that the app names.</summary>
	public static class Resource
	{
		public static class Layout
		{
			public const int SimpleSpinnerItem = 0x01090008;
			public const int SimpleSpinnerDropDownItem = 0x01090009;
		}
	}
}
