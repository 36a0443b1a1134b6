namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes google Drive sessions.
    /// </summary>
    public class GoogleDriveConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
