namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes VPN sessions.
    /// </summary>
    public class VPNConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
