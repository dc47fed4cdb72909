/*
 * Holds a Ph's registration data: name, identity document with its DocumentTypes kind, contact
 * details, registry and cadastral numbers, deed details, stratum, city and admin user.
 * PropertyQuantiy and ParkingSpotsQuantity are plain stored counts. Nothing in this class derives
 * them from Property records.
 */
using Soldera.Models.Security;
using System;

namespace Soldera.Models.Phs
{
    public class Ph
    {
        public long PhId { get; set; }
        public string Name { get; set; }
        public string Document { get; set; }
        public DocumentTypes DocumentType { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        public string PersonageNumber { get; set; }

        public string MobiliaryRegistration { get; set; }
        public string CadastralNumber { get; set; }
        public string DeedNumber { get; set; }
        public string DeedNotary { get; set; }
        public DateTime? DeedDate { get; set; }
        public string DeedFolio { get; set; }
        public bool HasPlanes { get; set; }
        public int PropertyQuantiy { get; set; }
        public int ParkingSpotsQuantity { get; set; }
        public int? Stratum { get; set; }
        public bool Active { get; set; }
        public City City { get; set; }
        public User AdminUser { get; set; }

    }
}
