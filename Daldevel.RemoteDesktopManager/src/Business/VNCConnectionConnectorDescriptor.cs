namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes VNC sessions.
    /// </summary>
    public class VNCConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
