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

        List<GuardRequest> lstGuardRequests;
        private Activity _activity;

        public BinnacleItemAdapter(Activity activity, List<GuardRequest> guardRequests)
        {
            _activity = activity;
            lstGuardRequests = guardRequests;
        }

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
            return (lstGuardRequests[position]);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = _activity.LayoutInflater.Inflate
            (Resource.Layout.GuardRequestChatItem, parent, false);
            var chat = lstGuardRequests[position];

            var strType = "";

            switch (chat.RequestType)
            {
                case GuardRequestTypes.CITOFONO:
                    strType = "Citófono";
                    break;
                case GuardRequestTypes.CORRESPONDENCE:
                    strType = "Correspondencia";
                    break;
                case GuardRequestTypes.INVOICE:
                    strType = "Facturas";
                    break;
                case GuardRequestTypes.NOTIFICATION:
                    strType = "Alertas";
                    break;
                default:
                    // An unknown request type leaves the title starting with " - ".
                    strType = "";
                    break;
            }

            var strService = "";

            switch (chat.Service)
            {
                case GuardRequestServices.VISITOR:
                    strService = "Visitante";
                    break;
                case GuardRequestServices.HOMEDELIVERY:
                    strService = "Domicilio";
                    break;
                case GuardRequestServices.TRANSPORT:
                    strService = "Transporte";
                    break;
                case GuardRequestServices.ENERGY:
                    strService = "Energía";
                    break;
                case GuardRequestServices.GAS:
                    strService = "Gas";
                    break;
                case GuardRequestServices.AQUEDUCT:
                    strService = "Acueducto";
                    break;
                case GuardRequestServices.PHONE:
                    strService = "Teléfono";
                    break;
                case GuardRequestServices.CELLPHONE:
                    strService = "Celular";
                    break;
                case GuardRequestServices.CABLE:
                    strService = "Cable";
                    break;
                case GuardRequestServices.ENVELOPE:
                    strService = "Sobre";
                    break;
                case GuardRequestServices.DOCUMENT:
                    strService = "Documento";
                    break;
                case GuardRequestServices.PUBLICATION:
                    strService = "Publicación";
                    break;
                case GuardRequestServices.PACK:
                    strService = "Paquete";
                    break;
                case GuardRequestServices.ADVERTISING:
                    strService = "Publicidad";
                    break;
                case GuardRequestServices.GIFT:
                    strService = "Regalo";
                    break;
                case GuardRequestServices.GENERIC_FLOODCAUSE:
                    strService = "Inundación";
                    break;
                case GuardRequestServices.FIRECAUSE:
                    strService = "Incendio";
                    break;
                case GuardRequestServices.GAS_FIRECAUSE:
                    strService = "Fuga de gas";
                    break;
                case GuardRequestServices.PUBLICSERVICE_CUTOFFCAUSE:
                    strService = "Corte de servicio";
                    break;
                case GuardRequestServices.THEFTCAUSE:
                    strService = "Robo";
                    break;
                case GuardRequestServices.GENERIC_NATURALDISASTERCAUSE:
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

            view.FindViewById<TextView>(Resource.Id.tvContent).Text = strService;


            // NEW and PENDING are light blue. SENDED, DELIVERED and CANCELED are violet. Any other
            // state keeps the layout's background.
            switch (chat.State)
            {
                case GuardRequestStates.NEW:
                    view.FindViewById<FrameLayout>(Resource.Id.frame).SetBackgroundResource(Resource.Color.BlueLight);
                    break;
                case GuardRequestStates.PENDING:
                    view.FindViewById<FrameLayout>(Resource.Id.frame).SetBackgroundResource(Resource.Color.BlueLight);
                    break;
                case GuardRequestStates.SENDED:
                    view.FindViewById<FrameLayout>(Resource.Id.frame).SetBackgroundResource(Resource.Color.VioletLight);
                    break;
                case GuardRequestStates.DELIVERED:
                    view.FindViewById<FrameLayout>(Resource.Id.frame).SetBackgroundResource(Resource.Color.VioletLight);
                    break;
                case GuardRequestStates.CANCELED:
                    view.FindViewById<FrameLayout>(Resource.Id.frame).SetBackgroundResource(Resource.Color.VioletLight);
                    break;
            }

            return view;
        }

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
            ActualizarMensajes();
        }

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
