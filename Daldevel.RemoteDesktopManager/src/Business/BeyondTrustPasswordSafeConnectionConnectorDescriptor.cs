namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes beyondTrust Password Safe sessions.
    /// </summary>
    public class BeyondTrustPasswordSafeConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
