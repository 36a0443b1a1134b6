namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes SSH tunnel sessions.
    /// </summary>
    public class NativeSshTunnelConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
