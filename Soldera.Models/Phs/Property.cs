/*
 * Models one property unit with code, name, group, optional floor, PropertyTypes kind and nullable
 * coefficient, inside a Ph. It keeps lists of residents, additional services, vehicles and pets.
 * Storages, Lockers and ParkinEspots each hold a single object, and each of those objects points
 * back through its own property field.
 */
using System.Collections.Generic;

namespace Soldera.Models.Phs
{
    public enum PropertyTypes
    {
        Apartment = 1,
        House,
        WareHouse,
        Premises,
        Office
    }

    public class Property
    {
        public long PropertyId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string GroupName { get; set; }
        public int? Floor { get; set; }
        public PropertyTypes PropertyType { get; set; }
        public double? Coeficient { get; set; }
        public List<Resident> Residents { get; set; }
        public List<AdditionalService> AdditionalServices { get; set; }
        public List<Vehicle> Vehicles { get; set; }
        public List<Pet> Pets { get; set; }
        public Storage Storages { get; set; }
        public Locker Lockers { get; set; }
        public ParkinEspot ParkinEspots { get; set; }
        public Ph Ph { get; set; }


    }
}
