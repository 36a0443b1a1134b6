namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes smart folder sessions.
    /// </summary>
    public class SmartFolderConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
