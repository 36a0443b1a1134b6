/*
 * Exposes 1Password access through IOnePasswordService by passing every call straight to the
 * static OnePasswordManager. The class holds no fields of its own, so instances are
 * interchangeable and any state, such as the vault list, lives in the manager.
 */
using Daldevel.RemoteDesktopManager.Business;
using Newtonsoft.Json.Linq;
using PasswordManagerAccess.OnePassword;
using Daldevel.RemoteDesktopManager.Managers;
using OnePasswordManagement;
using Daldevel.RemoteDesktopManager.StringModules;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class OnePasswordService : IOnePasswordService
    {
        public string ServiceName  => "OnePasswordService";
        /// <summary>
        /// Expression-bodied, so each read returns the array the manager holds at that moment
        /// rather than a copy taken when the service was built.
        /// </summary>
        public VaultInfo[] Vaults => OnePasswordManager.Vaults;
        /// <summary>
        /// The three GetKeyChain overloads differ only in how the keychain is identified: a
        /// database name alone, a name plus an explicit password, or a credentials entry. The
        /// arguments are passed through unchanged.
        /// </summary>
        public Keychain GetKeyChain(ConnectionEngine engine, string databaseName)
        {
            return OnePasswordManager.GetKeyChain(engine, databaseName);
        }

        public Keychain GetKeyChain(ConnectionEngine engine, string databaseName, string password)
        {
            return OnePasswordManager.GetKeyChain(engine, databaseName, password);
        }

        public Keychain GetKeyChain(ConnectionEngine engine, CredentialsConnection credentialsConnection)
        {
            return OnePasswordManager.GetKeyChain(engine, credentialsConnection);
        }

        public KeychainItem SelectOnePasswordEntry(ConnectionEngine engine, CredentialsConnection credentialConnection)
        {
            return OnePasswordManager.SelectOnePasswordEntry(engine, credentialConnection);
        }

        /// <summary>
        /// The two Initialize overloads take the same credentials and login method and differ only
        /// in whether the server is given as a URL string or as an OnePasswordWebEndpoint value.
        /// </summary>
        public Session Initialize(ConnectionEngine engine, string username, string password, string accountKey, string uuid, string url, OnePasswordLoginMethod loginMethod)
        {
            return OnePasswordManager.Initialize(engine, username, password, accountKey, uuid, url, loginMethod);
        }

        public Session Initialize(ConnectionEngine engine, string username, string password, string accountKey, string uuid, OnePasswordWebEndpoint endpoint, OnePasswordLoginMethod loginMethod)
        {
            return OnePasswordManager.Initialize(engine, username, password, accountKey, uuid, endpoint, loginMethod);
        }
    }
}
