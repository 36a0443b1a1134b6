using System;

namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    /// <summary>
    /// A request for temporary access to an entry and the answer to it.
    /// </summary>
    public class AccessRequestEntity
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public Guid ConnectionID { get; set; }

        public AccessRequestAction Action { get; set; }

        public AccessRequestStatus Status { get; set; }

        public string Message { get; set; }

        public string ResponseMessage { get; set; }

        public DateTime ExpirationDate { get; set; }
    }
}
