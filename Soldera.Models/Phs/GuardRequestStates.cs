/*
 * Request states numbered in declaration order from Sent = 1 through PreselectedPending = 9.
 */
namespace Soldera.Models.Phs
{
    public enum GuardRequestStates
    {
        Sent = 1,
        Delivered,
        Accepted,
        Rejected,
        Cancelled,
        New,
        Pending,
        PreselectedAccepted,
        PreselectedPending
    }
}
