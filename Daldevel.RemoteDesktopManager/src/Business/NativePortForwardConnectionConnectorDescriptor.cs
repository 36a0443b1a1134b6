namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes SSH port forward sessions.
    /// </summary>
    public class NativePortForwardConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
