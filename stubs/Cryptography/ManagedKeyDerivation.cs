// Stand-in for the maker's cryptography library (Daldevel.Cryptography): key-based decryption with the key derivation's salt and info given.
using System.Security.Cryptography;

namespace Daldevel.Cryptography;

public static partial class Managed
{
    /// <summary>
    /// As DecryptWithKeyAsUtf8String(data, key), deriving the AES key from key with this HKDF salt and info;
    /// null salt and info are the defaults that EncryptWithKeyAsBase64String uses.
    /// </summary>
    public static string DecryptWithKeyAsUtf8String(string data, byte[] key, byte[] salt, byte[] info)
    {
        if (key == null || key.Length == 0)
        {
            throw new DaldevelCryptoException("A key is required.");
        }

        byte[] bytes = FromBase64(data);
        CheckHeader(bytes, KeyKind, 0);
        return Decrypt(bytes, HeaderSize, HKDF.DeriveKey(HashAlgorithmName.SHA256, key, KeySize, salt, info ?? KeyInfo));
    }
}
