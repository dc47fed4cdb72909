/*
 * Records a guard request that links a Guard to residents through Resident1, the Residents
 * collection and ResponseResident. It also holds the request's service, state, type and date.
 * FileRequest and FileResponse each hold a file string for one side of the exchange.
 */
using System;
using System.Collections.Generic;

namespace Soldera.Models.Phs
{
    public class GuardRequest
    {
        public Guid GuardRequestId { get; set; }
        public Guard Guard { get; set; }
        public Resident ResponseResident { get; set; }

        public Resident Resident1 { get; set; }
        public IEnumerable<Resident> Residents { get; set; }
        public GuardRequestServices Service { get; set; }
        public GuardRequestStates State { get; set; }
        public GuardRequestTypes RequestType { get; set; }
        public DateTime DateRequest { get; set; }
        public string FileRequest { get; set; }
        public string FileResponse { get; set; }
    }
}
