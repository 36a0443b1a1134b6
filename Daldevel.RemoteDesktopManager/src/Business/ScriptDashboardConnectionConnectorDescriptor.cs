namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes script dashboard sessions.
    /// </summary>
    public class ScriptDashboardConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
