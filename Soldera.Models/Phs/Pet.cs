/*
 * Describes a pet by PetTypes kind, breed and name, linked to a Property through its property
 * reference. PetTypes values run explicitly from 1 to 6.
 */
namespace Soldera.Models.Phs
{
    public enum PetTypes
    {
        Bird = 1,
        Rabit = 2,
        Cat = 3,
        Fish = 4,
        Dog = 5,
        Rodents = 6
    }
    public class Pet
    {
        public long PetId { get; set; }

        public PetTypes PetType { get; set; }
        public string Breed { get; set; }
        public string Name { get; set; }

        public Property property { get; set; }
    }
}
