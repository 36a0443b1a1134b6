// Stand-in for the maker's cryptography library (Daldevel.Cryptography): encryption to a key pair's public key.
// Format of our own: version byte, length of the ephemeral public key (2 bytes), the ephemeral public key,
// nonce (12 bytes), tag (16 bytes), then the AES-256-GCM ciphertext under the HKDF of the ECDH secret.
using System.Security.Cryptography;

namespace Daldevel.Cryptography;

public static partial class Managed
{
    private const byte AsymmetricVersion = 1;

    public static byte[] EncryptAsymmetric(byte[] data, byte[] publicKey, byte[] additionalData = null)
    {
        using ECDiffieHellman recipient = ECDiffieHellman.Create();
        recipient.ImportSubjectPublicKeyInfo(publicKey, out _);
        using ECDiffieHellman ephemeral = ECDiffieHellman.Create(recipient.ExportParameters(false).Curve);
        byte[] ephemeralPublicKey = ephemeral.ExportSubjectPublicKeyInfo();
        byte[] key = DeriveAsymmetricKey(ephemeral, recipient.PublicKey, ephemeralPublicKey);

        byte[] result = new byte[3 + ephemeralPublicKey.Length + 12 + 16 + data.Length];
        result[0] = AsymmetricVersion;
        result[1] = (byte)(ephemeralPublicKey.Length >> 8);
        result[2] = (byte)ephemeralPublicKey.Length;
        ephemeralPublicKey.CopyTo(result, 3);
        Span<byte> nonce = result.AsSpan(3 + ephemeralPublicKey.Length, 12);
        RandomNumberGenerator.Fill(nonce);
        using AesGcm aes = new(key, 16);
        aes.Encrypt(nonce, data, result.AsSpan(3 + ephemeralPublicKey.Length + 28), result.AsSpan(3 + ephemeralPublicKey.Length + 12, 16), additionalData);
        return result;
    }

    public static byte[] DecryptAsymmetric(byte[] data, byte[] privateKey, byte[] additionalData = null)
    {
        try
        {
            if (data[0] != AsymmetricVersion)
            {
                throw new DaldevelCryptoException("The data is not in the expected format.");
            }

            int keyLength = (data[1] << 8) | data[2];
            byte[] ephemeralPublicKey = data.AsSpan(3, keyLength).ToArray();
            using ECDiffieHellman recipient = ECDiffieHellman.Create();
            recipient.ImportPkcs8PrivateKey(privateKey, out _);
            using ECDiffieHellman ephemeral = ECDiffieHellman.Create();
            ephemeral.ImportSubjectPublicKeyInfo(ephemeralPublicKey, out _);
            byte[] key = DeriveAsymmetricKey(recipient, ephemeral.PublicKey, ephemeralPublicKey);

            byte[] plain = new byte[data.Length - 3 - keyLength - 28];
            using AesGcm aes = new(key, 16);
            aes.Decrypt(data.AsSpan(3 + keyLength, 12), data.AsSpan(3 + keyLength + 28), data.AsSpan(3 + keyLength + 12, 16), plain, additionalData);
            return plain;
        }
        catch (Exception e) when (e is CryptographicException or IndexOutOfRangeException or ArgumentException or NullReferenceException)
        {
            throw new DaldevelCryptoException("The data can't be decrypted with this private key, or was altered.", e);
        }
    }

    private static byte[] DeriveAsymmetricKey(ECDiffieHellman own, ECDiffieHellmanPublicKey other, byte[] ephemeralPublicKey)
    {
        byte[] secret = own.DeriveRawSecretAgreement(other);
        return HKDF.DeriveKey(HashAlgorithmName.SHA256, secret, 32, ephemeralPublicKey);
    }
}
