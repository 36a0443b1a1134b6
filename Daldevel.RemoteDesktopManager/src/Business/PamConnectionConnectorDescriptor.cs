namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes PAM account sessions.
    /// </summary>
    public class PamConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
