using System;
using System.IO;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Core;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.StringModules;
using OnePasswordManagement;
using PasswordManagerAccess.Common;
using PasswordManagerAccess.OnePassword;
using OnePasswordClient = PasswordManagerAccess.OnePassword.Client;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// 1Password: a session signed in to an account, whose vaults open as keychains, and local
    /// keychain files opened with their master password.
    /// </summary>
    public static class OnePasswordManager
    {
        /// <summary>
        /// The session last signed in; shared across all callers.
        /// </summary>
        private static Session session;

        /// <summary>
        /// The vaults of the session; none before a session is signed in.
        /// </summary>
        public static VaultInfo[] Vaults => session == null ? new VaultInfo[0] : OnePasswordClient.ListAllVaults(session);

        /// <summary>
        /// The vault of that name in the session; null (and the error shown) when there is no
        /// session or no such vault.
        /// </summary>
        public static Keychain GetKeyChain(ConnectionEngine engine, string databaseName)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            VaultInfo info = Vaults.FirstOrDefault(v => string.Equals(v.Name, databaseName, StringComparison.OrdinalIgnoreCase));
            if (info == null)
            {
                LogManager.LogSilentError("1Password vault not found: " + databaseName);
                UIService.ShowErrorMessage(string.Format(MsgResources.UnableToOpenTheOnePasswordVaultX, databaseName));
                return null;
            }

            PasswordManagerAccess.OnePassword.Vault vault = OnePasswordClient.OpenVault(info, session);
            return new Keychain(info.Name, vault.Accounts.Select(a => new KeychainItem
            {
                Uuid = a.Id,
                Title = a.Name,
                UserName = a.Username,
                Password = a.Password,
                Url = a.Url,
                Notes = a.Note
            }).ToArray());
        }

        /// <summary>
        /// Opens the local keychain file with its master password; null (and the error shown) when
        /// the file can't be read or the password is wrong.
        /// </summary>
        public static Keychain GetKeyChain(ConnectionEngine engine, string databaseName, string password)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            try
            {
                return Keychain.Open(databaseName, password);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
            {
                LogManager.LogSilentError(ex);
                UIService.ShowErrorMessage(string.Format(MsgResources.UnableToOpenTheOnePasswordVaultX, databaseName));
                return null;
            }
        }

        /// <summary>
        /// The keychain a credential entry names: with a user name (or a service account), the
        /// vault of the account, signed in first; else its local keychain file. The password is
        /// asked when it is empty or always asked; null on cancel.
        /// </summary>
        public static Keychain GetKeyChain(ConnectionEngine engine, CredentialsConnection credentialsConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            bool isAccount = !string.IsNullOrEmpty(credentialsConnection.OnePasswordUserName)
                || credentialsConnection.OnePasswordLoginMethod == OnePasswordLoginMethod.ServiceAccount;
            string password = credentialsConnection.OnePasswordPassword;

            if (credentialsConnection.OnePasswordAlwaysPromptForPassword || string.IsNullOrEmpty(password))
            {
                ISharePasswordResult result = UIService.ShowOnePasswordLogin(engine, isAccount ? credentialsConnection.OnePasswordUserName : credentialsConnection.OnePasswordDatabaseName);
                if (result.Canceled)
                {
                    return null;
                }

                password = result.Passphrase;
            }

            if (!isAccount)
            {
                return GetKeyChain(engine, credentialsConnection.OnePasswordDatabaseName, password);
            }

            // Each sign-in from an entry presents itself as a new device.
            Session signedIn = Initialize(engine, credentialsConnection.OnePasswordUserName, password, credentialsConnection.OnePasswordAccountKey,
                Guid.NewGuid().ToString(), credentialsConnection.OnePasswordUrl, credentialsConnection.OnePasswordLoginMethod);

            return signedIn == null ? null : GetKeyChain(engine, credentialsConnection.OnePasswordVaultName);
        }

        public static Session Initialize(ConnectionEngine engine, string username, string password, string accountKey, string uuid, OnePasswordWebEndpoint endpoint, OnePasswordLoginMethod loginMethod)
        {
            return Initialize(engine, username, password, accountKey, uuid, endpoint.Url, loginMethod);
        }

        /// <summary>
        /// Signs in to the server at url: a user with the password and account key (the second
        /// factor asked through the UI), or a service account with its token as the password. On
        /// failure the error is shown and null returned; a canceled second factor cancels.
        /// </summary>
        public static Session Initialize(ConnectionEngine engine, string username, string password, string accountKey, string uuid, string url, OnePasswordLoginMethod loginMethod)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            session = null;
            try
            {
                session = loginMethod == OnePasswordLoginMethod.ServiceAccount
                    ? OnePasswordClient.LogInServiceAccount(password, url)
                    : OnePasswordClient.LogIn(username, password, accountKey, uuid, url, new OnePasswordUI(engine));
                return session;
            }
            catch (CanceledMultiFactorException)
            {
                throw new UserCancelConnectionException();
            }
            catch (BaseException ex)
            {
                LogManager.LogSilentError(ex);
                UIService.ShowErrorMessage(MsgResources.UnableToConnectToOnePasswordPleaseMakeSureYourInformationIsValid);
                return null;
            }
        }

        /// <summary>
        /// Lets the user choose an item of the entry's keychain; null on cancel or when the
        /// keychain can't be opened.
        /// </summary>
        public static KeychainItem SelectOnePasswordEntry(ConnectionEngine engine, CredentialsConnection credentialConnection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            Keychain keychain = GetKeyChain(engine, credentialConnection);
            return keychain == null ? null : UIService.ShowSelectOnePasswordEntry(engine, keychain);
        }

        private class OnePasswordUI : IUi
        {
            private readonly ConnectionEngine engine;

            public OnePasswordUI(ConnectionEngine engine)
            {
                this.engine = engine;
            }

            public OtpResult ProvideGoogleAuthPasscode()
            {
                IPasscodeResult result = UIService.ShowPasswordManagementTwoFactorLogin(engine, PasswordManagerAccessTwoFactorMode.GoogleAuthenticator, false);
                return result.Canceled ? OtpResult.Cancel : new OtpResult(result.Result, false);
            }
        }
    }
}
