namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes file explorer sessions.
    /// </summary>
    public class FileExplorerConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
