/*
 * Identifies a guard by id and name, with a Pin string, a LoggedIn flag and a profile image URL.
 */
namespace Soldera.Models.Phs
{
    public class Guard
    {
        public long GuardId { get; set; }
        public string Name { get; set; }
        public string Pin { get; set; }
        public bool LoggedIn { get; set; }
        public string ProfileImgUrl { get; set; }

    }
}
