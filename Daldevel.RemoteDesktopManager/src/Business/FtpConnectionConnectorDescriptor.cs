namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes FTP sessions.
    /// </summary>
    public class FtpConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
