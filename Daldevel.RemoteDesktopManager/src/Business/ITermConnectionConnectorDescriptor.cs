namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes iTerm sessions.
    /// </summary>
    public class ITermConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
