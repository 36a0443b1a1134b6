namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes SSH key sessions.
    /// </summary>
    public class NativeSshKeyDashboardConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
