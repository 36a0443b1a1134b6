namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes host sessions.
    /// </summary>
    public class HostConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
