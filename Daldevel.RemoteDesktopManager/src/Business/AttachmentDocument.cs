namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The description of an attachment's file.
    /// </summary>
    public class AttachmentDocument
    {
        public string Title { get; set; }

        /// <summary>
        /// Whether users who are not administrators may export the attachment.
        /// </summary>
        public bool AllowExport { get; set; } = true;
    }
}
