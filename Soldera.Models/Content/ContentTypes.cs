/*
 * Content kinds with explicit values 1 through 4, stored in Content.ContentType.
 */
namespace Soldera.Models.Content
{
    public enum ContentTypes
    {
        Clip = 1,
        Ad = 2,
        Managment = 3,
        News = 4
    }
}
