using System;
using System.Security.Cryptography;
using System.Text;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Light obfuscation for stored values: not encryption, only keeps them from being read at a
    /// glance.
    /// </summary>
    public static class UnsafeEncryptionManager
    {
        /// <summary>
        /// Joins an encrypted salt to the value encrypted with it; never found in Base64 text.
        /// </summary>
        public const string Separator = "|";

        private const string ApplicationKey = "Daldevel.RemoteDesktopManager";
        private const int SaltedIterations = 10000;

        /// <summary>
        /// A salt bound to this machine: the given salt followed by the machine name.
        /// </summary>
        public static string CreateMachineSalt(string salt)
        {
            return (salt ?? string.Empty) + Environment.MachineName;
        }

        public static string DecryptWithSalt(string value, string key, string salt)
        {
            return Daldevel.Cryptography.Managed.DecryptWithPasswordAsUtf8String(value, key + salt, SaltedIterations);
        }

        public static string EncryptWithSalt(string value, string key, string salt)
        {
            return Daldevel.Cryptography.Managed.EncryptWithPasswordAsBase64String(value, key + salt, SaltedIterations);
        }

        /// <summary>
        /// Lets an object that was just read back finish its own loading; null is ignored.
        /// </summary>
        public static void ExecuteAfterDeserialization(ISerializationEvents value)
        {
            value?.AfterDeserialization();
        }

        public static string GetKey()
        {
            return ApplicationKey;
        }

        public static string Obfuscate(string value, string key)
        {
            return Convert.ToBase64String(Mask(Encoding.UTF8.GetBytes(value), key));
        }

        public static string Deobfuscate(string value, string key)
        {
            return Encoding.UTF8.GetString(Mask(Convert.FromBase64String(value), key));
        }

        /// <summary>
        /// XORs the bytes with a stream of SHA-256 blocks of the key and a counter.
        /// </summary>
        private static byte[] Mask(byte[] bytes, string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            byte[] block = null;
            for (int i = 0; i < bytes.Length; i++)
            {
                if (i % 32 == 0)
                {
                    byte[] input = new byte[keyBytes.Length + 4];
                    keyBytes.CopyTo(input, 0);
                    BitConverter.GetBytes(i / 32).CopyTo(input, keyBytes.Length);
                    block = SHA256.HashData(input);
                }

                bytes[i] ^= block[i % 32];
            }

            return bytes;
        }
    }
}
