namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes credential sessions.
    /// </summary>
    public class CredentialConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
