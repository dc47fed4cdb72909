/*
 * Long-backed parameter ids: PacId is 1, and EmergencyPhones follows implicitly as 2.
 */
namespace Soldera.Models.Parameters
{
    public enum PhParameters : long
    {
        PacId = 1,
        EmergencyPhones
    }
}
