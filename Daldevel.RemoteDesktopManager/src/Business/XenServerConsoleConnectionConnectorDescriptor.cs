namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes xenServer console sessions.
    /// </summary>
    public class XenServerConsoleConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
