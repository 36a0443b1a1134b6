namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes screenConnect sessions.
    /// </summary>
    public class ScreenConnectConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
