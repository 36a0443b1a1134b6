namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes dropbox explorer sessions.
    /// </summary>
    public class DropBoxExplorerConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
