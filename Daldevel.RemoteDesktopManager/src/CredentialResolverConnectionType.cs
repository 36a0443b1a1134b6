/*
 * Lists five values, None first; None, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum CredentialResolverConnectionType
    {
        None,
        PrivateKey,
        CredentialConnectionString,
        DataSourceSecurity,
        DVLSDocumentCredential
    }
}
