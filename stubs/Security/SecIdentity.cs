// Stand-in for the macOS Security SecIdentity: a certificate and its private key, read from a PKCS#12 file of the identity folder.
using System.Security.Cryptography.X509Certificates;
using Foundation;

namespace Security
{
    public class SecIdentity : NSObject
    {
        public SecIdentity(X509Certificate2 certificate)
        {
            Certificate = certificate;
        }

        public X509Certificate2 Certificate { get; }

        /// <summary>The folder of PKCS#12 files (.p12, .pfx, no password) beside the keychain's file.</summary>
        public static string FolderPath => Path.Combine(SecKeyChain.FolderPath, "Identities");

        public static SecIdentity[] LoadAll()
        {
            if (!Directory.Exists(FolderPath))
                return Array.Empty<SecIdentity>();

            return Directory.GetFiles(FolderPath)
                .Where(file => file.EndsWith(".p12", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".pfx", StringComparison.OrdinalIgnoreCase))
                .OrderBy(file => file, StringComparer.Ordinal)
                .SelectMany(Load)
                .Select(certificate => new SecIdentity(certificate))
                .ToArray();
        }

        /// <summary>The certificates of one file; none when it can't be read without a password.</summary>
        private static X509Certificate2Collection Load(string file)
        {
            try
            {
                return X509CertificateLoader.LoadPkcs12CollectionFromFile(file, null);
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return new X509Certificate2Collection();
            }
        }
    }
}
