/*
 * Describes a stored document with name, description, file name, main URL, thumbnail URL and a
 * public flag.
 */
using System;


namespace Soldera.Models.Phs
{
    public class Document
    {
        public Guid DocumentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string URLThumb { get; set; }
        public string URL { get; set; }
        public bool IsPublic { get; set; }
        public string FileName { get; set; }
    }
}
