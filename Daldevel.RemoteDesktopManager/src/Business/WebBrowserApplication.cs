namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The browser that opens web entries.
    /// </summary>
    public enum WebBrowserApplication
    {
        Default,
        Safari,
        Chrome,
        Firefox
    }
}
