using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What is kept of an opened session once its list is taken: the entry, the type it was
    /// opened as, its group and when it was opened.
    /// </summary>
    public class OpenedConnection
    {
        public Guid ConnectionID { get; set; }

        public string ConnectionName { get; set; }

        public ConnectionType ConnectionType { get; set; }

        public string GroupName { get; set; }

        public DateTime OpenedDate { get; set; }
    }
}
