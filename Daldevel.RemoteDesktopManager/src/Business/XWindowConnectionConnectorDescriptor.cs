namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes X Window sessions.
    /// </summary>
    public class XWindowConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
