/*
 * Service kinds: CableTv is 1, Internet is 2, and InternetTv follows implicitly as 3.
 */
namespace Soldera.Models.Phs
{
    public enum AdditionalServicesTypes
    {
        CableTv = 1,
        Internet = 2,
        InternetTv
    }
   
}
