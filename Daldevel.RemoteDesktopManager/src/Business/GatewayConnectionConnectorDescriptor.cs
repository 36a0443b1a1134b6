namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes gateway sessions.
    /// </summary>
    public class GatewayConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
