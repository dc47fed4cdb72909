// Stand-in for the Android host: Java.Lang.Object (the base of what crosses into Java on a
// device) and the namespaces that the app only imports. Not the real binding.
namespace Java.Lang
{
	public class Object
	{
	}
}

namespace Java.Util { internal static class Namespace { } }
namespace Android.Runtime { internal static class Namespace { } }
namespace Android.Util { internal static class Namespace { } }
namespace Android.Provider { internal static class Namespace { } }
namespace Android.Support.V4.Content { internal static class Namespace { } }
namespace Android.Support.V4.Media { internal static class Namespace { } }
