/*
 * Models a threaded message with a sender User, subject, body, send date, an optional parent,
 * child replies and per-recipient MessageDestinatary records. LatestDate finds the newest date
 * among the message and its replies, and HasUnRead checks one user's read flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Soldera.Models.Phs
{
    public class Message
    {
        public Guid MessageId { get; set; }
        public Security.User FromUser { get; set; }
        public string Subject { get; set; }
        public string MessageBody { get; set; }
        public DateTime DateSent { get; set; }
        public Message ParentMessage { get; set; }
        public IEnumerable<Message> ChildrenMessages { get; set; }
        public IEnumerable<MessageDestinatary> MessageDestinataries { get; set; }

        /// <summary>
        /// Gathers this message's DateSent and each direct child's DateSent, then returns the
        /// largest; grandchildren are not visited. The list always holds DateSent, so First never
        /// runs on an empty sequence.
        /// </summary>
        public DateTime LatestDate()
        {
            var dates = new List<DateTime>();
            dates.Add(DateSent);
            if (ChildrenMessages != null)
            {
                dates.AddRange(ChildrenMessages.Select(cm => cm.DateSent));
            }
            return dates.OrderByDescending(d => d).First();
        }

        /// <summary>
        /// Only the first destinatary whose User.UserId equals userId decides the result. It
        /// returns true when that destinatary's Read is false, false when Read is true, and false
        /// when no destinatary matches.
        /// </summary>
        public bool HasUnRead(long userId)
        {
            var destinataries = MessageDestinataries.Where(d => d.User.UserId == userId);
            if (destinataries.FirstOrDefault() != null)
            {
                if (destinataries.FirstOrDefault().Read == false)
                {
                    return true;
                }
                return false;

            }
            return false;
        }
    }
}
