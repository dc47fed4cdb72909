/*
 * Records a User's device with its registration code, Platforms value, model and date.
 */
using System;

namespace Soldera.Models.Security
{
    public class UserDevice
    {
        public long DeviceId { get; set; }
        public string RegisterCode { get; set; }
        public Platforms Platform { get; set; }
        public DateTime Date { get; set; }
        public string Model { get; set; }
        public User User { get; set; }
    }
}
