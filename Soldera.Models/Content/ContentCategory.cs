/*
 * Describes a content category by name, icon and media URLs and a color string.
 */
namespace Soldera.Models.Content
{
    public class ContentCategory
    {
        public int ContentCategoryId { get; set; }
        public string Name { get; set; }
        public string IconUrl { get; set; }
        public string MediaUrl { get; set; }
        public string Color { get; set; }
    }
}
