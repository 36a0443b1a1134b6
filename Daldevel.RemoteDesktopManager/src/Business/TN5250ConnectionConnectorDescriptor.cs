namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes TN5250 sessions.
    /// </summary>
    public class TN5250ConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
