/*
 * Handles private keys for connections by forwarding to the static PrivateKeyManager. It can
 * derive a public key from a private one, resolve the key an entry uses, and apply that key to the
 * entry.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class PrivateKeyService : IPrivateKeyService
    {
        public string ServiceName => "PrivateKeyService";

        /// <summary>
        /// The passphrase and the prompt flag are passed through unchanged, so the manager decides
        /// whether to use the given passphrase or to ask for one.
        /// </summary>
        public string GetPublicKeyFromPrivateKey(ConnectionEngine engine, string privateKey, string privateKeyPassPhrase, bool privateKeyPromptForPassPhrase)
        {
            return PrivateKeyManager.GetPublicKeyFromPrivateKey(engine, privateKey, privateKeyPassPhrase, privateKeyPromptForPassPhrase);
        }

        public void ApplyPrivateKey(ConnectionEngine engine, Connection connection)
        {
            PrivateKeyManager.ApplyPrivateKey(engine, connection);
        }

        public DataPrivateKey ResolvePrivateKey(ConnectionEngine engine, Connection connection)
        {
            return PrivateKeyManager.ResolvePrivateKey(engine, connection);
        }
    }
}
