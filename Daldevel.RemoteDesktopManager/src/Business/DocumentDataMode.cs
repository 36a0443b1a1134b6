namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where a document entry's content is: in the data source, in a file it links to, or at an
    /// address.
    /// </summary>
    public enum DocumentDataMode
    {
        DataSource,
        File,
        Url
    }
}
