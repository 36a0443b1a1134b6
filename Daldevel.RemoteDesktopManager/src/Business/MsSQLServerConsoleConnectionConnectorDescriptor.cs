namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes SQL Server console sessions.
    /// </summary>
    public class MsSQLServerConsoleConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
