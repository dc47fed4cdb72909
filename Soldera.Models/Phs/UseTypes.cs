/*
 * Spot uses numbered from car = 1 to Motorbike = 3.
 */
namespace Soldera.Models.Phs
{
    public enum UseTypes
    {
        car = 1,
        Bike = 2,
        Motorbike = 3
    }
}
