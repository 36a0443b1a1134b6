using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A file attached to an entry.
    /// </summary>
    public class AttachmentItem
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public Guid ConnectionID { get; set; }

        public string FileName { get; set; }
    }
}
