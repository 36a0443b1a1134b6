namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes powerShell sessions.
    /// </summary>
    public class PowerShellConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
