namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes proxy tunnel sessions.
    /// </summary>
    public class ProxyTunnelConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
