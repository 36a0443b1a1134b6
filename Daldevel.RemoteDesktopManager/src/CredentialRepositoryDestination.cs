/*
 * Lists None, ResolveConnection and ConnectionPasswords; None, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum CredentialRepositoryDestination
    {
        None,
        ResolveConnection,
        ConnectionPasswords
    }
}
