// Stand-in for the Android host: the entry point that a device gives the app. It is compiled into
// the app (see Soldera.Droid.csproj) and hands the app to the stand-in device, which starts the
// activity marked MainLauncher.
internal static class AndroidLauncher
{
	private static int Main(string[] args)
	{
		return Android.Host.Device.Main(args, typeof(AndroidLauncher).Assembly);
	}
}
