namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the content embedded in an entry is (for a document, the kind of file).
    /// </summary>
    public class EmbeddedDataInfo
    {
        public string SubType { get; set; }
    }
}
