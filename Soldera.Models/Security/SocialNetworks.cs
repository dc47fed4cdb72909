/*
 * Social login kinds, where None = 0 is the enum's default value.
 */
namespace Soldera.Models.Security
{
    public enum SocialNetworks
    {
        None = 0,
        Facebook = 1,
        Google = 2
    }
}
