// Stand-in for Daldevel.UtilsMac's KeychainHelper: looks up the identities of the keychain stand-in (Security.SecIdentity).
using Daldevel.UtilsMac.RemoteDesktopManager.Data;
using Foundation;
using Security;

namespace Daldevel.UtilsMac
{
    public static class KeychainHelper
    {
        public static NSArray AllIdentitites => new NSArray(SecIdentity.LoadAll());

        /// <summary>The identity whose certificate has this thumbprint (any case), or null.</summary>
        public static KeychainCertificate GetCertificatePrivateKeyPair(string thumbprint)
        {
            SecIdentity identity = SecIdentity.LoadAll().FirstOrDefault(item => string.Equals(item.Certificate.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase));
            return identity == null ? null : new KeychainCertificate(identity);
        }
    }
}
