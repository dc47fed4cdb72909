namespace Soldera.Models.Phs
{
    /// <summary>
    /// Per-Ph database connection details, keyed by PhId.
    /// </summary>
    public class PhConnection
    {
        public long PhId { get; set; }
        public string Catalog { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Server { get; set; }
    }
}
