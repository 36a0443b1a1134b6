namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes logMeIn sessions.
    /// </summary>
    public class LogMeInConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
