namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes active Directory console sessions.
    /// </summary>
    public class ActiveDirectoryConsoleConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
