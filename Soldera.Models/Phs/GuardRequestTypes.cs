/*
 * Request types numbered from Call = 1, with Alert ending the list at 5.
 */
namespace Soldera.Models.Phs
{
    public enum GuardRequestTypes
    {
        Call = 1,
        Mailing,
        Billing,
        Emergency,
        Alert
    }
}
