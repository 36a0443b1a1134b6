namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes FTP (integrated) sessions.
    /// </summary>
    public class NativeFtpConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
