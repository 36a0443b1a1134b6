namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes SMB sessions.
    /// </summary>
    public class SMBConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
