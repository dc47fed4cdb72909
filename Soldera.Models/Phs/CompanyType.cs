/*
 * Provider companies numbered from Claro = 1, ending with otro at 6.
 */
namespace Soldera.Models.Phs
{
    public enum CompanyType
    {
        Claro = 1,
        DirecTv,
        Movistar,
        SuperCable,
        TigoUne,
        otro
    }
}
