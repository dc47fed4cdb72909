/*
 * Describes an extra service by provider CompanyType and AdditionalServicesTypes kind. Its
 * properties list links the service to Property records.
 */
using System.Collections.Generic;

namespace Soldera.Models.Phs
{
    public class AdditionalService
    {
        
        public long AdditionalServiceId { get; set; }
 
        public CompanyType Company { get; set; }
        public AdditionalServicesTypes AdditionalServicesType { get; set; }      
        public List<Property> properties { get; set; }
    }
}
