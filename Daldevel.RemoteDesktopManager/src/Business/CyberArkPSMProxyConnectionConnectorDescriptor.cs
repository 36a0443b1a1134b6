namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes cyberArk PSM proxy sessions.
    /// </summary>
    public class CyberArkPSMProxyConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
