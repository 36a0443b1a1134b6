namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What an attachment belongs to: the entry itself (None), its embedded document, or a page
    /// of its documentation.
    /// </summary>
    public enum PrivateAttachmentType
    {
        None,
        EmbeddedDocument,
        HandbookPage
    }
}
