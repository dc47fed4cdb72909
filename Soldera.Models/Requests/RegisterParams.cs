/*
 * Holds sign-up data: a Roles value plus names, surnames, mail, password, optional birth date,
 * phone and mobile.
 */
using System;

namespace Soldera.Models.Requests
{
    public class RegisterParams
    {
        public Security.Roles Role { get; set; }

        //Personal Information
        public string Names { get; set; }
        public string Surnames { get; set; }
        public string Mail { get; set; }
        public string Password { get; set; }
        public DateTime? Birth { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
    }
}
