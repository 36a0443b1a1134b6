namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes cyberArk dashboard sessions.
    /// </summary>
    public class CyberArkDashboardConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
