namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes apple Remote Desktop sessions.
    /// </summary>
    public class AppleRemoteDesktopConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
