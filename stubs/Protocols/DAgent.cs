// Stand-in for Daldevel.Protocols' DAgent: an in-process SSH key agent that holds keys parsed with SSH.NET and serves them on a Unix socket.
using System.Text;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace Daldevel.Protocols
{
    public static partial class DAgent
    {
        private static readonly object sync = new object();
        private static List<Key> keys;

        public static event NeedKeyPasswordHandler NeedKeyPassword;

        public static event DAgentLogHandler Log;

        public static bool IsRunning { get; private set; }

        /// <summary>Makes the agent's key store; Start needs it.</summary>
        public static void Create()
        {
            lock (sync)
                keys ??= new List<Key>();
        }

        /// <summary>Forgets the key store of a stopped agent.</summary>
        public static void Release()
        {
            lock (sync)
            {
                if (!IsRunning)
                    keys = null;
            }
        }

        public static void Start()
        {
            lock (sync)
            {
                if (keys == null || IsRunning)
                    return;

                StartListening();
                IsRunning = true;
            }
        }

        public static void Stop()
        {
            lock (sync)
            {
                if (!IsRunning)
                    return;

                StopListening();
                IsRunning = false;
            }
        }

        public static CompletionCode AddKeyFromFile(string fileName, SecretString password)
        {
            return AddKey(File.ReadAllBytes(fileName), fileName, fileName, password);
        }

        public static CompletionCode AddKeyFromText(string data, string name, SecretString password)
        {
            return AddKey(Encoding.UTF8.GetBytes(data), null, name, password);
        }

        public static Key[] GetKeyList()
        {
            lock (sync)
                return keys?.ToArray() ?? Array.Empty<Key>();
        }

        public static void RemoveKey(Key key)
        {
            lock (sync)
                keys?.Remove(key);
        }

        public static void RemoveAllKeys()
        {
            lock (sync)
                keys?.Clear();
        }

        /// <summary>
        /// Parses the key with the given passphrase; a key that needs one and got none asks NeedKeyPassword once.
        /// A key that fails to parse is refused as InvalidPassword when it is encrypted, else as Unsupported.
        /// </summary>
        private static CompletionCode AddKey(byte[] content, string path, string name, SecretString password)
        {
            if (!IsRunning)
                return CompletionCode.NotRunning;

            string passphrase = password?.Reveal();
            if (passphrase == null && IsEncrypted(content))
            {
                using SecretString asked = NeedKeyPassword?.Invoke(path, name);
                if (asked == null)
                    return CompletionCode.NeedsPassword;

                passphrase = asked.Reveal();
            }

            Key key;
            try
            {
                key = new Key(new PrivateKeyFile(new MemoryStream(content), passphrase), path, name);
            }
            catch (Exception ex) when (ex is SshException or ArgumentException or FormatException or NotSupportedException or System.Security.Cryptography.CryptographicException)
            {
                return IsEncrypted(content) ? CompletionCode.InvalidPassword : CompletionCode.Unsupported;
            }

            lock (sync)
            {
                if (keys.Any(held => held.PublicKeyBlob.AsSpan().SequenceEqual(key.PublicKeyBlob)))
                    return CompletionCode.DuplicatedKey;

                keys.Add(key);
            }

            return CompletionCode.Success;
        }

        private static bool IsEncrypted(byte[] content)
        {
            try
            {
                using PrivateKeyFile file = new PrivateKeyFile(new MemoryStream(content));
                return false;
            }
            catch (SshPassPhraseNullOrEmptyException)
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
