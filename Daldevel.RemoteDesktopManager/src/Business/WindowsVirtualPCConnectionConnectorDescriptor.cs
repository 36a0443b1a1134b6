namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes windows Virtual PC sessions.
    /// </summary>
    public class WindowsVirtualPCConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
