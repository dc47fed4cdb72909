/*
 * Binds a list of gatehouse requests to list rows, one row per request. GetView inflates a new row
 * on each call, turns the request type and service into Spanish labels with two separate switches,
 * builds the title from the type label, guard name and date, and tints the row by state. Callers
 * read items through GetItemPorIndex. Refreshes go through NotifyDataSetChanged, which hands the
 * work to the activity's UI thread.
 */
using Android.App;
using Android.Widget;
using Android.Views;
using System;
using System.Collections.Generic;
using Soldera.Models.Phs;

namespace Soldera.Droid.Adapters
{
    /// <summary>
    /// Gatehouse request log: each row shows the request type, guard name and date as its title,
    /// and the service in Spanish, with a colour for its state.
    /// </summary>
    public class BinnacleItemAdapter : BaseAdapter
    {

        /// <summary>
        /// This is the caller's own list object. Count and GetView read it directly on every call,
        /// so a caller that adds or removes requests must then call NotifyDataSetChanged.
        /// </summary>
        List<GuardRequest> lstGuardRequests;
        private Activity _activity;

        /// <summary>
        /// The activity supplies both the LayoutInflater for rows and RunOnUiThread for refreshes.
        /// Neither argument is checked, and a null list makes Count throw.
        /// </summary>
        public BinnacleItemAdapter(Activity activity, List<GuardRequest> guardRequests)
        {
            _activity = activity;
            lstGuardRequests = guardRequests;
        }

        /// <summary>
        /// The count is read from the list on every call, so it always matches the list's current
        /// size.
        /// </summary>
        public override int Count
        {
            get
            {
                return lstGuardRequests.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// GetItem returns null, so callers get the GuardRequest by position through this method.
        /// </summary>
        public GuardRequest GetItemPorIndex(int position)
        {
            // A position outside 0..Count-1 makes the list indexer throw
            // ArgumentOutOfRangeException.
            return (lstGuardRequests[position]);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is ignored. A new row is inflated on every call, so no state from an
            // earlier row carries over.
            View view = _activity.LayoutInflater.Inflate
            (Resource.Layout.GuardRequestChatItem, parent, false);
            var chat = lstGuardRequests[position];

            // The type label opens the title, so a Mailing request gets a title such as
            // "Correspondencia - " followed by the guard name, "-", and the date.
            var strType = "";

            switch (chat.RequestType)
            {
                case GuardRequestTypes.Call:
                    strType = "Citófono";
                    break;
                case GuardRequestTypes.Mailing:
                    strType = "Correspondencia";
                    break;
                case GuardRequestTypes.Billing:
                    strType = "Facturas";
                    break;
                case GuardRequestTypes.Alert:
                    strType = "Alertas";
                    break;
                default:
                    // An unknown request type leaves the title starting with " - ".
                    strType = "";
                    break;
            }

            // The service label is chosen separately from the type, and nothing checks that the
            // two agree: a Call request whose service is BillingGas still shows "Gas".
            var strService = "";

            switch (chat.Service)
            {
                case GuardRequestServices.CallVisitor:
                    strService = "Visitante";
                    break;
                case GuardRequestServices.CallDelivery:
                    strService = "Domicilio";
                    break;
                case GuardRequestServices.CallTransport:
                    strService = "Transporte";
                    break;
                case GuardRequestServices.BillingElectricity:
                    strService = "Energía";
                    break;
                case GuardRequestServices.BillingGas:
                    strService = "Gas";
                    break;
                case GuardRequestServices.BillingWater:
                    strService = "Acueducto";
                    break;
                case GuardRequestServices.BillingPhone:
                    strService = "Teléfono";
                    break;
                case GuardRequestServices.BillingCellPhone:
                    strService = "Celular";
                    break;
                case GuardRequestServices.BillingTv:
                    strService = "Cable";
                    break;
                case GuardRequestServices.MailingEnvelope:
                    strService = "Sobre";
                    break;
                case GuardRequestServices.MailingDocument:
                    strService = "Documento";
                    break;
                case GuardRequestServices.MailingPublishing:
                    strService = "Publicación";
                    break;
                case GuardRequestServices.MailingPackage:
                    strService = "Paquete";
                    break;
                case GuardRequestServices.MailingPromotion:
                    strService = "Publicidad";
                    break;
                case GuardRequestServices.MailingGift:
                    strService = "Regalo";
                    break;
                case GuardRequestServices.AlertFlood:
                    strService = "Inundación";
                    break;
                case GuardRequestServices.AlertBurning:
                    strService = "Incendio";
                    break;
                case GuardRequestServices.AlertGasLeak:
                    strService = "Fuga de gas";
                    break;
                case GuardRequestServices.AlertServiceCut:
                    strService = "Corte de servicio";
                    break;
                case GuardRequestServices.AlertTheft:
                    strService = "Robo";
                    break;
                case GuardRequestServices.AlertNaturalDisaster:
                    strService = "Desastre natural";
                    break;
                // An unknown service leaves the content empty.
                default:
                    break;
            }

            // Reading chat.Guard.Name throws if Guard is null. The date uses the default ToString
            // format for the current culture.
            view.FindViewById<TextView>(Resource.Id.tvTitle).Text = strType + " - "
                + chat.Guard.Name + "-" + chat.DateRequest;

            // The content line holds only the service label and does not repeat the type or the
            // date.
            view.FindViewById<TextView>(Resource.Id.tvContent).Text = strService;


            // New and Pending are light blue. Sent, Delivered and Cancelled are violet. Any other
            // state keeps the layout's background.
            switch (chat.State)
            {
                // Each case looks up the frame again by id before setting its colour resource.
                case GuardRequestStates.New:
                    view.FindViewById<FrameLayout>(Resource.Id.frame).SetBackgroundResource(Resource.Color.BlueLight);
                    break;
                case GuardRequestStates.Pending:
                    view.FindViewById<FrameLayout>(Resource.Id.frame).SetBackgroundResource(Resource.Color.BlueLight);
                    break;
                case GuardRequestStates.Sent:
                    view.FindViewById<FrameLayout>(Resource.Id.frame).SetBackgroundResource(Resource.Color.VioletLight);
                    break;
                case GuardRequestStates.Delivered:
                    view.FindViewById<FrameLayout>(Resource.Id.frame).SetBackgroundResource(Resource.Color.VioletLight);
                    break;
                case GuardRequestStates.Cancelled:
                    view.FindViewById<FrameLayout>(Resource.Id.frame).SetBackgroundResource(Resource.Color.VioletLight);
                    break;
            }

            return view;
        }

        /// <summary>
        /// Every row reports id 0, so ids cannot tell rows apart.
        /// </summary>
        public override long GetItemId(int position)
        {
            return 0;
        }

        /// <summary>
        /// Routes every notify through the UI thread, so it can be called from background
        /// callbacks.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            // Both the framework and outside callers reach the refresh through this override.
            // RunOnUiThread runs the work at once when called on the UI thread, and posts it
            // otherwise.
            ActualizarMensajes();
        }

        /// <summary>
        /// This method is public, so callers can also request a refresh directly. It has the same
        /// effect as NotifyDataSetChanged.
        /// </summary>
        public void ActualizarMensajes()
        {
            _activity.RunOnUiThread(
                () =>
                {
                    // Calls base directly, because calling the override would queue itself
                    // forever.
                    base.NotifyDataSetChanged();
                }
                );
        }
    }
}
