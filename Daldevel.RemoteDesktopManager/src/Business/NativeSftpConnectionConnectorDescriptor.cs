namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes SFTP sessions.
    /// </summary>
    public class NativeSftpConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
