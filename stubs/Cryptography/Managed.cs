// Stand-in for the maker's Daldevel.Cryptography library: AES-256-GCM encryption in a format of our own.
using System.Security.Cryptography;
using System.Text;

namespace Daldevel.Cryptography;

/// <summary>
/// Password-based (PBKDF2-SHA256) and key-based (HKDF-SHA256) AES-256-GCM encryption.
/// Format: "DC" magic, version 1, kind ('P' or 'K'), [salt (16) for 'P'], nonce (12), tag (16), ciphertext.
/// Every failure, a wrong password or key included, throws DaldevelCryptoException.
/// </summary>
public static partial class Managed
{
    private const byte Version = 1;
    private const byte PasswordKind = (byte)'P';
    private const byte KeyKind = (byte)'K';
    private const int HeaderSize = 4;
    private const int SaltSize = 16;
    private const int NonceSize = 12;
    private const int TagSize = 16;
    private const int KeySize = 32;
    private static readonly byte[] KeyInfo = Encoding.UTF8.GetBytes("Daldevel.Cryptography.Key");

    public static string EncryptWithPasswordAsBase64String(string data, string password, int iterations)
    {
        byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
        return Convert.ToBase64String(Encrypt(data, PasswordKind, salt, DeriveFromPassword(password, salt, iterations)));
    }

    public static string DecryptWithPasswordAsUtf8String(string data, string password, int iterations)
    {
        byte[] bytes = FromBase64(data);
        CheckHeader(bytes, PasswordKind, SaltSize);
        byte[] salt = bytes.AsSpan(HeaderSize, SaltSize).ToArray();
        return Decrypt(bytes, HeaderSize + SaltSize, DeriveFromPassword(password, salt, iterations));
    }

    public static string EncryptWithKeyAsBase64String(string data, byte[] key)
    {
        return Convert.ToBase64String(Encrypt(data, KeyKind, Array.Empty<byte>(), DeriveFromKey(key)));
    }

    public static string DecryptWithKeyAsUtf8String(string data, byte[] key)
    {
        return DecryptWithKeyAsUtf8String(data, key, null, null);
    }

    /// <summary>
    /// As DecryptWithKeyAsUtf8String(data, key), deriving the AES key from key with this HKDF salt and info;
    /// null salt and info are the defaults that EncryptWithKeyAsBase64String uses.
    /// </summary>
    public static string DecryptWithKeyAsUtf8String(string data, byte[] key, byte[] salt, byte[] info)
    {
        byte[] bytes = FromBase64(data);
        CheckHeader(bytes, KeyKind, 0);
        return Decrypt(bytes, HeaderSize, DeriveFromKey(key, salt, info));
    }

    private static byte[] DeriveFromPassword(string password, byte[] salt, int iterations)
    {
        if (password == null || iterations <= 0)
        {
            throw new DaldevelCryptoException("A password and a positive iteration count are required.");
        }

        return Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, KeySize);
    }

    private static byte[] DeriveFromKey(byte[] key, byte[] salt = null, byte[] info = null)
    {
        if (key == null || key.Length == 0)
        {
            throw new DaldevelCryptoException("A key is required.");
        }

        return HKDF.DeriveKey(HashAlgorithmName.SHA256, key, KeySize, salt, info ?? KeyInfo);
    }

    private static byte[] Encrypt(string data, byte kind, byte[] salt, byte[] key)
    {
        if (data == null)
        {
            throw new DaldevelCryptoException("There is no data to encrypt.");
        }

        byte[] plain = Encoding.UTF8.GetBytes(data);
        byte[] result = new byte[HeaderSize + salt.Length + NonceSize + TagSize + plain.Length];
        result[0] = (byte)'D';
        result[1] = (byte)'C';
        result[2] = Version;
        result[3] = kind;
        salt.CopyTo(result, HeaderSize);
        int offset = HeaderSize + salt.Length;
        Span<byte> nonce = result.AsSpan(offset, NonceSize);
        RandomNumberGenerator.Fill(nonce);
        using var aes = new AesGcm(key, TagSize);
        aes.Encrypt(nonce, plain, result.AsSpan(offset + NonceSize + TagSize), result.AsSpan(offset + NonceSize, TagSize));
        return result;
    }

    private static string Decrypt(byte[] bytes, int offset, byte[] key)
    {
        var plain = new byte[bytes.Length - offset - NonceSize - TagSize];
        try
        {
            using var aes = new AesGcm(key, TagSize);
            aes.Decrypt(bytes.AsSpan(offset, NonceSize), bytes.AsSpan(offset + NonceSize + TagSize), bytes.AsSpan(offset + NonceSize, TagSize), plain);
        }
        catch (CryptographicException ex)
        {
            throw new DaldevelCryptoException("The data can't be decrypted: wrong password or key, or altered data.", ex);
        }

        return Encoding.UTF8.GetString(plain);
    }

    private static byte[] FromBase64(string data)
    {
        try
        {
            return Convert.FromBase64String(data ?? throw new DaldevelCryptoException("There is no data to decrypt."));
        }
        catch (FormatException ex)
        {
            throw new DaldevelCryptoException("The data is not Base64.", ex);
        }
    }

    private static void CheckHeader(byte[] bytes, byte kind, int saltSize)
    {
        if (bytes.Length < HeaderSize + saltSize + NonceSize + TagSize || bytes[0] != 'D' || bytes[1] != 'C' || bytes[2] != Version || bytes[3] != kind)
        {
            throw new DaldevelCryptoException("The data is not in the expected format.");
        }
    }
}
