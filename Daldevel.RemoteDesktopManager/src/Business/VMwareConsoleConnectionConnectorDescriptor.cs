namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes VMware console sessions.
    /// </summary>
    public class VMwareConsoleConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
