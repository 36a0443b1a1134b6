/*
 * Gives access to an online drive service: it builds a web client lazily, logs in on demand and
 * returns the drive data sources the user can reach. The client is created the first time WebProxy
 * is read. Login sets IsLogged only when the server reports a valid result, and every other result
 * shows an error and returns null. GetDriveDataSources logs in with a forced prompt when needed,
 * Logoff clears the logged-in state, and Dispose releases the stored password.
 */
using System;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.RDMOProxy;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public class DaldevelOnlineDriveManager : IDisposable, ICloudDataSource
    {
        private readonly string initialUsername;
        private readonly ConnectionEngine engine;
        /// <summary>
        /// Kept as a SecureString; each read of Password converts it back to a plain string.
        /// </summary>
        private System.Security.SecureString securePassword;
        private RDMOWebApiClient webProxy;

        public DaldevelOnlineDriveManager(ConnectionEngine engine, string initialUsername, string serverUrl, bool alwaysAskForPassword, string applicationPassword)
        {
            this.engine = engine;
            this.initialUsername = initialUsername;
            this.Server = serverUrl;
            this.AlwaysAskForPassword = alwaysAskForPassword;
            this.ApplicationPassword = applicationPassword;
        }

        public bool AlwaysAskForPassword { get; private set; }
        public string ApplicationPassword { get; private set; }

        public bool IsLogged { get; private set; }
        public bool RequiresCloudAuthentication { get { return true; } }
        public string Password 
        { 
            get { return StringUtils.FromSecureString(securePassword); }
            private set { securePassword = StringUtils.ToSecureString(value); }
        }

        public string Server { get; private set; }
        public bool UseDefaultDaldevelOnlineCredentials { get; private set; }
        public string UserName { get; private set; }
        
        /// <summary>
        /// Built on first read from the initial user name, then reused until Dispose or
        /// GetDriveDataSources sets the field to null, after which the next read builds a new
        /// client.
        /// </summary>
        private RDMOWebApiClient WebProxy => webProxy ?? (webProxy = CloudManager.CreateWebClient(this, this.initialUsername));

        public void Dispose()
        {
            // Only the reference is dropped here, so a later WebProxy read would create a fresh
            // client.
            if (webProxy != null)
            {
                webProxy = null;
            }

            if (securePassword != null)
            {
                securePassword.Dispose();
                securePassword = null;
            }
        }

        public RDMODriveDataSourceInfo[] GetDriveDataSources()
        {
            if (!IsLogged)
            {
                // The login result replaces the field, so a failed login leaves it null and the
                // check below returns an empty array instead of calling a missing client.
                webProxy = Login(engine, true, BusinessResources.DataSourceType_DOD);
            }

            if (webProxy == null)
            {
                return Array.Empty<RDMODriveDataSourceInfo>();
            }

            return webProxy.GetDriveDataSources();
        }

        public RDMOWebApiClient Login(ConnectionEngine engine, bool forcePrompt, string source)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            // Without a server URL no client is built and nothing is prompted.
            if (string.IsNullOrEmpty(this.Server))
            {
                return null;
            }

            var client = this.WebProxy;
            if (!this.IsLogged)
            {
                // The login runs only while not logged in; once IsLogged is set, later calls
                // return the same client directly.
                var login = this.Login(engine, client, forcePrompt, source);

                // UserName is reset to the initial name whatever the login outcome.
                this.UserName = this.initialUsername;
                // A null entity matches no case and falls through to the generic credentials error
                // below.
                switch (login?.Result)
                {
                    case RDMOLoginResult.Valid:
                        this.IsLogged = true;
                        return client;
                    case RDMOLoginResult.UserIsLockedOut:
                        UIService.ShowErrorMessage(MsgResources.TheUserIsLocked, false, false);
                        return null;
                    case RDMOLoginResult.UserNotFound:
                        UIService.ShowErrorMessage(MsgResources.TheUserIsNotFound, false, false);
                        return null;
                    case RDMOLoginResult.UserNotApproved:
                        UIService.ShowErrorMessage(MsgResources.TheUserIsNotApproved, false, false);
                        return null;
                    case RDMOLoginResult.BadSourceRef:
                        UIService.ShowErrorMessage(MsgResources.InvalidOrDeletedDataSource, false, false);
                        return null;
                }
            }
            else
            {
                return client;
            }

            // Reached for an unrecognized or null login result.
            UIService.ShowErrorMessage(MsgResources.InvalidUserNameOrPasswordPleaseVerifyYourCredentials, false, false);
            return null;
        }

        public void Logoff(bool resetCredentials = true, bool applicationClosing = false)
        {
            this.IsLogged = false;
            // Reading WebProxy here creates the client if none exists, only to reset it.
            this.WebProxy.ResetWebClient();

            if (resetCredentials)
            {
                // UserName and the client are kept; only the stored password is dropped.
                this.securePassword = null;
            }
        }

        void ICloudDataSource.Login()
        {
            // The returned client is discarded; callers learn the outcome through IsLogged.
            this.Login(this.engine, false, null);
        }

        private RDMOLoginEntity Login(ConnectionEngine engine, RDMOWebApiClient client, bool forcePrompt, string source)
        {
            // The connecting message stays up for the blocking login and is removed when the call
            // returns or throws.
            using (new WaitProgressHandler(MsgResources.ConnectingToRemoteDesktopManagerOnline, 500))
            {
                return client.Login(engine, initialUsername, forcePrompt, source, this.ApplicationPassword);
            }
        }
    }
}
