namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes google Workspace sessions.
    /// </summary>
    public class GoogleWorkspaceConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
