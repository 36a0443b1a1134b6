namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes beyondTrust Password Safe console sessions.
    /// </summary>
    public class BeyondTrustPasswordSafeConsoleConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
