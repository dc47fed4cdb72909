using System.Reflection;
using Android.Content;
using Android.Graphics;

namespace Soldera.Droid
{
    /// <summary>
    /// Replaces one of the default typefaces (by its static field name, e.g. "MONOSPACE") with a
    /// font from the app's assets, so that views using that default show the app's font.
    /// </summary>
    public static class FontsOverride
    {
        public static void setDefaultFont(Context context, string staticTypefaceFieldName, string fontAssetName)
        {
            Typeface regular = Typeface.CreateFromAsset(context.Assets, fontAssetName);
            typeof(Typeface).GetField(staticTypefaceFieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, regular);
        }
    }
}
