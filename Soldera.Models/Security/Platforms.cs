/*
 * Client platforms numbered from Android = 1 through Web = 4.
 */
namespace Soldera.Models.Security
{
    public enum Platforms
    {
        Android = 1,
        iOS = 2,
        Windows = 3,
        Web = 4
    }
}
