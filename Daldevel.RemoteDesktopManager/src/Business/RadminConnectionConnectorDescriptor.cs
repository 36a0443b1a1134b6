namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes radmin sessions.
    /// </summary>
    public class RadminConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
