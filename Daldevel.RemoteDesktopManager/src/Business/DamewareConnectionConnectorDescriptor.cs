namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes dameware sessions.
    /// </summary>
    public class DamewareConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
