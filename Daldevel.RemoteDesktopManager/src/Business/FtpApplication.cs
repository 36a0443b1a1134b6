namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The application that opens FTP entries.
    /// </summary>
    public enum FtpApplication
    {
        Embedded,
        FileZilla,
        Cyberduck
    }
}
