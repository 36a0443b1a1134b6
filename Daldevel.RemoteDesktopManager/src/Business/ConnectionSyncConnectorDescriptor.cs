namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes synchronizer sessions.
    /// </summary>
    public class ConnectionSyncConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
