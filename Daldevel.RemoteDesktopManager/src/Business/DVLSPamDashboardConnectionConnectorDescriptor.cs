namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes PAM dashboard sessions.
    /// </summary>
    public class DVLSPamDashboardConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
