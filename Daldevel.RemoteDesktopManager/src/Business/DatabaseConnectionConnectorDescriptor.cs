namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes database sessions.
    /// </summary>
    public class DatabaseConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
