namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes splashtop dashboard sessions.
    /// </summary>
    public class SplashtopDashboardConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
