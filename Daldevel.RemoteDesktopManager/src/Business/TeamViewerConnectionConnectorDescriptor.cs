namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes teamViewer sessions.
    /// </summary>
    public class TeamViewerConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
