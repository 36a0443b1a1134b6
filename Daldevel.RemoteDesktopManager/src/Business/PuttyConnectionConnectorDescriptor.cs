namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes puTTY sessions.
    /// </summary>
    public class PuttyConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
