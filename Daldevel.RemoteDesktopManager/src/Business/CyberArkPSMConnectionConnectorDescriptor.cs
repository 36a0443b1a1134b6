namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes cyberArk PSM sessions.
    /// </summary>
    public class CyberArkPSMConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
