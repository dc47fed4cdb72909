/*
 * Models a parking spot by code, ParkinEspotTypes kind, public flag and UseTypes use, tied to a
 * Property and a Vehicle.
 */
namespace Soldera.Models.Phs
{
    public enum ParkinEspotTypes
    {
        Coveret = 1,
        Uncoveret,
        Visitor,
        Disabled
    }

    public class ParkinEspot
    {
        public long ParkinEspotId { get; set; }
        public string Code { get; set; }
        public ParkinEspotTypes parkinEspotType { get; set; }
        public bool IsPublic { get; set; }
        public UseTypes UseType { get; set; }
        public Property property { get; set; }
        public Vehicle vehicle { get; set; }
    }
}
