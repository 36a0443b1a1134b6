namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes citrix Web sessions.
    /// </summary>
    public class CitrixWebConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
