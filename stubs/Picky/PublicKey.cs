// Stand-in for the maker's key library (Daldevel.Picky): a public key, as its SubjectPublicKeyInfo.
using System.Security.Cryptography;

namespace Daldevel.Picky;

public class PublicKey
{
    private readonly byte[] subjectPublicKeyInfo;

    internal PublicKey(byte[] subjectPublicKeyInfo)
    {
        this.subjectPublicKeyInfo = subjectPublicKeyInfo;
    }

    public Pem ToPem()
    {
        return new Pem(new string(PemEncoding.Write("PUBLIC KEY", this.subjectPublicKeyInfo)));
    }
}
