// Stand-in for the Android host: colours and typefaces, and Picasso, which records the url that it
// loads into a view (there is no screen to draw on).
using System;
using System.Globalization;
using Android.Content;
using Android.Content.Res;
using Android.Widget;

namespace Android.Graphics
{
	public struct Color
	{
		readonly uint argb;

		Color(uint argb) { this.argb = argb; }

		/// <summary>"#RRGGBB" or "#AARRGGBB"; anything else throws, as on Android.</summary>
		public static Color ParseColor(string colorString)
		{
			if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
				&& uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
			{
				return new Color(colorString.Length == 7 ? 0xFF000000u | value : value);
			}
			throw new ArgumentException("Unknown color");
		}

		public override string ToString() { return "#" + argb.ToString("X8"); }
	}

	public class Typeface : Java.Lang.Object
	{
		// The defaults that an app may replace, as Android's static fields.
		public static Typeface MONOSPACE = new Typeface();
		public static Typeface SERIF = new Typeface();

		Typeface() { }

		/// <summary>The asset must exist in the app, else this throws as Android does.</summary>
		public static Typeface CreateFromAsset(AssetManager mgr, string path)
		{
			if (!mgr.Table.HasAsset(path)) throw new InvalidOperationException("Font asset not found " + path);
			return new Typeface();
		}
	}
}

namespace Square.Picasso
{
	public class Picasso : Java.Lang.Object
	{
		public static Picasso With(Context context) { return new Picasso(); }

		public RequestCreator Load(string path) { return new RequestCreator(path); }
	}

	public class RequestCreator : Java.Lang.Object
	{
		readonly string path;

		internal RequestCreator(string path) { this.path = path; }

		public void Into(ImageView target) { target.ImageUrl = path; }
	}
}
