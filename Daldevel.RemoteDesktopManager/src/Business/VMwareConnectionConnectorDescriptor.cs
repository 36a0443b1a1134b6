namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes VMware sessions.
    /// </summary>
    public class VMwareConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
