namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes repository sessions.
    /// </summary>
    public class RepositoryConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
