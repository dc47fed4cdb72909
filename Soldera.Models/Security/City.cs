/*
 * Describes a city with code, name, shipping availability and shipping price, and belongs to a
 * Country.
 */
namespace Soldera.Models.Security
{
    public class City
    {
        public int CityId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool ShippingAvailable { get; set; }
        public double ShippingPrice { get; set; }

        public Country Country { get; set; }
    }
}
