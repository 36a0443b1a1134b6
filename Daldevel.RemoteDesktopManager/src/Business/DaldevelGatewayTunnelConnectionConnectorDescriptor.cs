namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes gateway tunnel sessions.
    /// </summary>
    public class DaldevelGatewayTunnelConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
