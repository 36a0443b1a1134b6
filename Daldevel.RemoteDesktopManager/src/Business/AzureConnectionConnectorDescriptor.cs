namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes azure sessions.
    /// </summary>
    public class AzureConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
