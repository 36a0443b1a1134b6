namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes virtual PC sessions.
    /// </summary>
    public class VirtualPCConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
