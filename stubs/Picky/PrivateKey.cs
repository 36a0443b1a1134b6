// Stand-in for the maker's key library (Daldevel.Picky): an RSA private key read from PEM.
using System.Security.Cryptography;

namespace Daldevel.Picky;

public class PrivateKey
{
    private PrivateKey(RSA rsa)
    {
        this.Rsa = rsa;
    }

    internal RSA Rsa { get; }

    public static PrivateKey FromPem(string pem)
    {
        RSA rsa = RSA.Create();
        rsa.ImportFromPem(pem);
        return new PrivateKey(rsa);
    }

    public PublicKey ToPublicKey()
    {
        return new PublicKey(this.Rsa.ExportSubjectPublicKeyInfo());
    }
}
