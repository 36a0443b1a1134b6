namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes beyondTrust admin session sessions.
    /// </summary>
    public class BeyondTrustAdminSessionConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
