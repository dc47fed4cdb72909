/*
 * Registers a device token with its Platforms value, model and owning user id.
 */
namespace Soldera.Models.Requests
{
    public class RegisterDeviceRequest
    {
        public string deviceToken { get; set; }
        public Security.Platforms platform { get; set; }
        public string model { get; set; }
        public long userId { get; set; }
    }
}
