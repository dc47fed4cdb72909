/*
 * Document kinds NIT = 1 and CC = 2, used by Ph.DocumentType.
 */
namespace Soldera.Models.Security
{
    public enum DocumentTypes
    {
        NIT = 1,
        CC = 2
    }
}
