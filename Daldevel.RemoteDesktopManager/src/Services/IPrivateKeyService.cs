using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The private keys of SSH entries: resolving, applying, and the public key of a private key.
    /// </summary>
    public interface IPrivateKeyService
    {
        string ServiceName { get; }

        string GetPublicKeyFromPrivateKey(ConnectionEngine engine, string privateKey, string privateKeyPassPhrase, bool privateKeyPromptForPassPhrase);

        void ApplyPrivateKey(ConnectionEngine engine, Connection connection);

        DataPrivateKey ResolvePrivateKey(ConnectionEngine engine, Connection connection);
    }
}
