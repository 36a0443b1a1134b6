// Stand-in for Daldevel.UtilsMac's KeychainCertificate: a keychain identity's certificate and private key.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ObjCRuntime;
using Security;

namespace Daldevel.UtilsMac.RemoteDesktopManager.Data
{
    public class KeychainCertificate
    {
        public KeychainCertificate(SecIdentity identity)
        {
            X509Certificate2 = identity.Certificate;
            PrivateKey = (AsymmetricAlgorithm)X509Certificate2.GetRSAPrivateKey() ?? X509Certificate2.GetECDsaPrivateKey();
        }

        public X509Certificate Certificate => X509Certificate2;

        public AsymmetricAlgorithm PrivateKey { get; }

        public X509Certificate2 X509Certificate2 { get; }

        public static KeychainCertificate FromIdentity(NativeHandle identity)
        {
            SecIdentity found = Runtime.GetNSObject<SecIdentity>(identity);
            return found == null ? null : new KeychainCertificate(found);
        }
    }
}
