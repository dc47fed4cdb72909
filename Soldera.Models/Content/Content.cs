/*
 * Holds a content item with title, abstract, body, media and thumbnail URLs, type, category and a
 * draft flag. PhId is a plain nullable id rather than a Ph reference, and null stores no id.
 */
using System;

namespace Soldera.Models.Content
{
    public class Content
    {
        public Guid ContentId { get; set; }
        public string ThumbnailUrl { get; set; }
        public string MediaUrl { get; set; }
        public string Title { get; set; }
        public DateTime Date { get; set; }
        public ContentTypes ContentType { get; set; }
        public string Abstract { get; set; }
        public string Body { get; set; }
        public bool IsDraft { get; set; }
        public ContentCategory ContentCategory { get; set; }
        public long? PhId { get; set; }

    }
}
