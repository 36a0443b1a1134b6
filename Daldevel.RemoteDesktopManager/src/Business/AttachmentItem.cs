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

        public PrivateAttachmentType PrivateType { get; set; }

        public AttachmentDocument Document { get; set; } = new AttachmentDocument();

        /// <summary>
        /// The file's content, when read.
        /// </summary>
        public byte[] AttachmentData { get; set; }
    }
}
