namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes iDRAC sessions.
    /// </summary>
    public class IDracConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
