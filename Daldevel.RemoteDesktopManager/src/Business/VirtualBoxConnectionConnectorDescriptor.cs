namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes virtualBox sessions.
    /// </summary>
    public class VirtualBoxConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
