namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes contact sessions.
    /// </summary>
    public class ContactConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
