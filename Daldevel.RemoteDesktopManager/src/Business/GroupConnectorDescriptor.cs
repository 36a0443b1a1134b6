namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes folder sessions.
    /// </summary>
    public class GroupConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
