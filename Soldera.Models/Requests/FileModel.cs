/*
 * Pairs a file name with its data, held as a string.
 */
namespace Soldera.Models.Requests
{
    public class FileModel
    {
        public string Name { get; set; }
        public string Data { get; set; }
    }
}
