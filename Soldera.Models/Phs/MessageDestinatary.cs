/*
 * Links a Message to one recipient User and Property, with the Read flag that Message.HasUnRead
 * checks.
 */
using System;

namespace Soldera.Models.Phs
{
    public class MessageDestinatary
    {
        public Guid DestinataryId { get; set; }
        public Message Message { get; set; }
        public Security.User User { get; set; }
        public bool Read { get; set; }

        public Property Property { get; set; }
    }
}
