namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes cyberArk jump sessions.
    /// </summary>
    public class CyberArkJumpConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
