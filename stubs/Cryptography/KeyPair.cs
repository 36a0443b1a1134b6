// Stand-in for the maker's cryptography library (Daldevel.Cryptography): a P-256 key pair, as PKCS#8 and SubjectPublicKeyInfo bytes.
using System.Security.Cryptography;

namespace Daldevel.Cryptography;

public class KeyPair
{
    public byte[] PrivateKey { get; set; }

    public byte[] PublicKey { get; set; }

    public static KeyPair Generate()
    {
        using ECDiffieHellman key = ECDiffieHellman.Create(ECCurve.NamedCurves.nistP256);
        return new KeyPair { PrivateKey = key.ExportPkcs8PrivateKey(), PublicKey = key.ExportSubjectPublicKeyInfo() };
    }
}
