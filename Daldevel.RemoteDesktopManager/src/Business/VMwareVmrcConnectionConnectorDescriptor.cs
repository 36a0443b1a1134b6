namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes VMware remote console sessions.
    /// </summary>
    public class VMwareVmrcConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
