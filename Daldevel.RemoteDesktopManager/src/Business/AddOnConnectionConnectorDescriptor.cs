namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes the sessions of an add-on's kind.
    /// </summary>
    public class AddOnConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
