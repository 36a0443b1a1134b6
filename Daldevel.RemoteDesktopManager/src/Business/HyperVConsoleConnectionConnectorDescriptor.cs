namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes hyper-V console sessions.
    /// </summary>
    public class HyperVConsoleConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
