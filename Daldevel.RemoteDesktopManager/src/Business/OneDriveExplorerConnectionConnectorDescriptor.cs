namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes oneDrive explorer sessions.
    /// </summary>
    public class OneDriveExplorerConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
