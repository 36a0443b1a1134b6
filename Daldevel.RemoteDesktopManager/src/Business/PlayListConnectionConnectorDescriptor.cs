namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes play list sessions.
    /// </summary>
    public class PlayListConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
