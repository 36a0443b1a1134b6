namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes splunk sessions.
    /// </summary>
    public class SplunkConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
