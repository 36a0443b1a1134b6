namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes citrix ICA/HDX sessions.
    /// </summary>
    public class CitrixConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
