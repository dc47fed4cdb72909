/*
 * Marks whether validation targets a create (1) or an update (2).
 */
namespace Soldera.Models.Requests
{
    public enum ValidationType
    {
        Create = 1,
        Update = 2
    }
}
