/*
 * Describes a Property's vehicle with plates, brand, integer model, color, line, displacement,
 * body work, capacity, transit license, chassis and engine. It also holds the VehicleTypes,
 * ServiceType and GasType values declared alongside it.
 */
namespace Soldera.Models.Phs
{
    public enum VehicleTypes
    {
        Automovil = 1,
        Bus,
        Camion,
        Camioneta,
        Bicicleta,
        Moto
    }
    public enum ServiceType
    {
        Public = 1,
        Private
    }
    public enum GasType
    {
        Gasoline = 1,
        Diesel,
        Electric,
        Gas,
        ACPM
    }
    public class Vehicle
    {
        public long VehicleId { get; set; }
        public string Plates { get; set; }
        public string Brand { get; set; }
        public int Model { get; set; }
        public string Color { get; set; }
        public VehicleTypes vehicleTypes { get; set; }
        public Property property { get; set; }
        public string Line { get; set; }
        public string Displacement { get; set; }
        public string BodyWork { get; set; }
        /// <summary>
        /// Typed as ServiceType (Public or Private), not the Service enum declared with Resident,
        /// even though the property is named Service.
        /// </summary>
        public ServiceType Service { get; set; }
        public int? Capacity { get; set; }
        public GasType Gas { get; set; }
        public string TransitLicense { get; set; }
        public string Chassis { get; set; }
        public string Engine { get; set; }

    }
}
