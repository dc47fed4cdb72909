/*
 * Request services with explicit, contiguous values 1 to 22. The values are grouped into calls
 * 1–3, billing 4–9, mailing 10–15 and alerts 16–22, as the group comments mark. Because the
 * numbers are explicit, reordering the members leaves the stored values unchanged.
 */
namespace Soldera.Models.Phs
{
    public enum GuardRequestServices
    {
        //Llamados
        CallVisitor = 1,
        CallDelivery = 2,
        CallTransport = 3,

        //Servicio Facturacion
        BillingElectricity = 4,
        BillingWater = 5,
        BillingGas = 6,
        BillingPhone = 7,
        BillingCellPhone = 8,
        BillingTv = 9,

        //Servicio Correspondecia
        MailingEnvelope = 10,
        MailingDocument = 11,
        MailingPublishing = 12,
        MailingPackage = 13,
        MailingPromotion = 14,
        MailingGift = 15,

        //Servicio de Alertas
        AlertFlood = 16,
        AlertBurning = 17,
        AlertGasLeak = 18,
        AlertServiceCut = 19,
        AlertTheft = 20,
        AlertNaturalDisaster = 21,
        AlertEmergencyNumber = 22,
        
    }
}
