using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace Soldera.Droid
{
    /// <summary>
    /// Dialog that shows the loading layout while a screen waits for the web API.
    /// </summary>
    public class LoadingFragment : DialogFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.LoadingDialog, container, false);
        }
    }
}
