namespace Soldera.Models.Phs
{
    /// <summary>
    /// Join row between a property and an additional service.
    /// </summary>
    public class PropertiesAdditionalServices
    {
        public long AdditionalServiceId { get; set; }
        public long PropertyId { get; set; }




    }
}
