namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes TFTP sessions.
    /// </summary>
    public class NativeTftpConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
