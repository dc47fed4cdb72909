/*
 * Stores a named parameter as a string value under a long id.
 */
namespace Soldera.Models.Parameters
{
    public class Parameter
    {
        public long ParameterId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
