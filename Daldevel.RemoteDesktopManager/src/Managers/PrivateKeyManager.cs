using System;
using System.Formats.Asn1;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Data;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Security;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Finds the private key of an entry (a file, its text, or the credential entry it uses), puts it
    /// in the entry, and gives the OpenSSH public key of a private key.
    /// </summary>
    public static class PrivateKeyManager
    {
        /// <summary>
        /// Puts the key the entry resolves to in the entry itself, so that it no longer needs its
        /// credential entry or variables to find it. Nothing changes when no key resolves.
        /// </summary>
        public static void ApplyPrivateKey(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            (ConnectionEngine keyEngine, Connection keyConnection) = Find(engine, connection, connection.Terminal.PrivateKeyType);
            ResolvePrivateKey(keyEngine, keyConnection, connection, CredentialRepositoryDestination.ResolveConnection);
        }

        /// <summary>
        /// The entry that holds the key and the engine that holds that entry: with a key of the
        /// credential kind, the entry's credential entry (null when it is not found), else the entry
        /// itself.
        /// </summary>
        public static (ConnectionEngine, Connection) Find(ConnectionEngine engine, Connection connection, PrivateKeyType privateKeyType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            if (connection == null || privateKeyType != PrivateKeyType.Credential)
            {
                return (engine, connection);
            }

            if (engine == null)
            {
                return (null, null);
            }

            return engine.FindConnectionEx(connection.CredentialConnectionID);
        }

        /// <summary>
        /// The OpenSSH public key line (type, key, comment) of a private key given as text. With
        /// privateKeyPromptForPassPhrase, an encrypted key's passphrase is asked for instead of the
        /// one given. Null when the key is empty, the prompt is canceled, or the key can't be read
        /// (a wrong passphrase, which a PEM key fails with in decryption or in the key it decrypts,
        /// shows its message).
        /// </summary>
        public static string GetPublicKeyFromPrivateKey(ConnectionEngine engine, string privateKey, string privateKeyPassPhrase, bool privateKeyPromptForPassPhrase)
        {
            if (string.IsNullOrEmpty(privateKey))
            {
                return null;
            }

            var data = Encoding.UTF8.GetBytes(privateKey);

            if (privateKeyPromptForPassPhrase && IsEncrypted(data))
            {
                var result = UIManager.ShowPrivateKeyPassphrase(engine, privateKey, null);

                if (result == null || result.Canceled)
                {
                    return null;
                }

                privateKeyPassPhrase = result.Passphrase;
            }

            try
            {
                using var file = new PrivateKeyFile(new MemoryStream(data), string.IsNullOrEmpty(privateKeyPassPhrase) ? null : privateKeyPassPhrase);
                var algorithm = file.HostKeyAlgorithms.OfType<KeyHostAlgorithm>().First();
                var publicKey = algorithm.Name + " " + Convert.ToBase64String(algorithm.Data);
                return string.IsNullOrEmpty(file.Key.Comment) ? publicKey : publicKey + " " + file.Key.Comment;
            }
            catch (Exception ex) when (ex is SshException or CryptographicException or AsnContentException)
            {
                LogManager.LogSilentError(ex);

                if (IsEncrypted(data))
                {
                    UIManager.ShowErrorMessage(Properties.MsgResources.TheEnteredPasswordIsInvalid);
                }

                return null;
            }
        }

        /// <summary>
        /// The key of the entry, found as Find finds it, with the entry's variables applied.
        /// </summary>
        public static DataPrivateKey ResolvePrivateKey(ConnectionEngine engine, Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            EngineCurrencyManager.AssertNotNull(ref engine);

            (ConnectionEngine keyEngine, Connection keyConnection) = Find(engine, connection, connection.Terminal.PrivateKeyType);
            return ResolvePrivateKey(keyEngine, keyConnection, VariableManager.ApplyVariables(engine, connection), CredentialRepositoryDestination.None);
        }

        /// <summary>
        /// The key (a file or its text, and the passphrase) that keyConnection holds for owner, with
        /// the variables applied: the owner's own key when keyConnection is the owner, else the
        /// credential entry's. With ResolveConnection as destination the key is also put in the
        /// owner. Null when no file or text resolves.
        /// </summary>
        public static DataPrivateKey ResolvePrivateKey(ConnectionEngine engine, Connection keyConnection, Connection owner, CredentialRepositoryDestination destination)
        {
            if (keyConnection == null || owner == null)
            {
                return null;
            }

            var resolved = VariableManager.ApplyVariables(engine, keyConnection.ID == owner.ID ? owner : keyConnection);
            var source = ConnectionTypeManager.GetPrivateKey(engine, resolved);

            if (source == null
                || (source.PrivateKeyType == PrivateKeyType.File && string.IsNullOrEmpty(source.PrivateKeyFileName))
                || (source.PrivateKeyType == PrivateKeyType.Text && string.IsNullOrEmpty(source.PrivateKeyData))
                || source.PrivateKeyType == PrivateKeyType.Credential)
            {
                return null;
            }

            var key = new DataPrivateKey
            {
                PrivateKeyType = source.PrivateKeyType,
                PrivateKeyFileName = source.PrivateKeyType == PrivateKeyType.File ? source.PrivateKeyFileName : null,
                PrivateKeyData = source.PrivateKeyType == PrivateKeyType.Text ? source.PrivateKeyData : null,
                PrivateKeyPassPhrase = source.PrivateKeyPassPhrase
            };

            if (destination == CredentialRepositoryDestination.ResolveConnection)
            {
                owner.Terminal.PrivateKey = key;
            }

            return key;
        }

        private static bool IsEncrypted(byte[] data)
        {
            try
            {
                using var file = new PrivateKeyFile(new MemoryStream(data));
                return false;
            }
            catch (SshPassPhraseNullOrEmptyException)
            {
                return true;
            }
            catch (SshException)
            {
                return false;
            }
        }
    }
}
