namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes jump Desktop sessions.
    /// </summary>
    public class JumpDesktopConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
