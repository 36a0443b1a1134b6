namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes webDAV sessions.
    /// </summary>
    public class WebDavConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
