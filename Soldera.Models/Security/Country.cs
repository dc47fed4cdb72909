/*
 * Describes a country by code and name with its Cities, and each City links back through Country.
 */
using System.Collections.Generic;

namespace Soldera.Models.Security
{
    public class Country
    {
        public int CountryId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public IEnumerable<City> Cities { get; set; }
    }
}
