using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.StringModules;
using OnePasswordManagement;
using PasswordManagerAccess.OnePassword;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// 1Password: signs in to an account, lists its vaults, opens a vault or a local keychain and
    /// lets the user choose an item.
    /// </summary>
    public interface IOnePasswordService
    {
        string ServiceName { get; }

        VaultInfo[] Vaults { get; }

        Keychain GetKeyChain(ConnectionEngine engine, string databaseName);

        Keychain GetKeyChain(ConnectionEngine engine, string databaseName, string password);

        Keychain GetKeyChain(ConnectionEngine engine, CredentialsConnection credentialsConnection);

        KeychainItem SelectOnePasswordEntry(ConnectionEngine engine, CredentialsConnection credentialConnection);

        Session Initialize(ConnectionEngine engine, string username, string password, string accountKey, string uuid, string url, OnePasswordLoginMethod loginMethod);

        Session Initialize(ConnectionEngine engine, string username, string password, string accountKey, string uuid, OnePasswordWebEndpoint endpoint, OnePasswordLoginMethod loginMethod);
    }
}
