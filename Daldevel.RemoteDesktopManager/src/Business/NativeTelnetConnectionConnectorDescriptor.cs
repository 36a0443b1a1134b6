namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes telnet sessions.
    /// </summary>
    public class NativeTelnetConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
