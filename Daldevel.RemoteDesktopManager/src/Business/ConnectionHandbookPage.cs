using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A page of an entry's documentation.
    /// </summary>
    public class ConnectionHandbookPage
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public Guid ConnectionID { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }
    }
}
