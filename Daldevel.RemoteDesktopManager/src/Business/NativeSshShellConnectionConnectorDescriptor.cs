namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes SSH shell sessions.
    /// </summary>
    public class NativeSshShellConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
