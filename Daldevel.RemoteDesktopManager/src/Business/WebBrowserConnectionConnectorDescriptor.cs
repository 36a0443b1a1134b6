namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes web browser (http/https) sessions.
    /// </summary>
    public class WebBrowserConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
