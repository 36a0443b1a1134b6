namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes document sessions.
    /// </summary>
    public class ConnectionDocumentConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
