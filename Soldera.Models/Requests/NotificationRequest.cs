/*
 * Describes a notification sent to a list of user ids, with a message, a certificate URL string
 * and data that names a NotificationModule and an optional phId. Module values run from Consulting
 * = 1 to Binnacle = 5.
 */
using System.Collections.Generic;

namespace Soldera.Models.Requests
{
    public enum NotificationModule
    {
        Consulting = 1,
        AdminConsulting,
        Content,
        Messaging,
        Binnacle
    }

    public class NotificationRequest
    {
        public List<long> userId { get; set; }
        public string message { get; set; }
        public string certificateUrl { get; set; }
        public NotificationData data { get; set; }
    }

    public class NotificationData
    {
        public NotificationModule module { get; set; }
        public long? phId { get; set; }
    }
}
