using System;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager.RDMOProxy;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Backs the entries of a data source up to the online service, through the logged-in online
    /// account, protected with the data source's backup password. The entries are sent as the
    /// XML of a Connection array. When the service has ended the session, the account logs in
    /// again once and the call is made anew.
    /// </summary>
    public static class OnlineBackupManager
    {
        private const int BackupPasswordIterations = 10000;

        public static RDMOSaveBackupResult Backup(ConnectionEngine engine, string connections, int entryCount, int itemCount, bool manualBackup, bool tokenRefreshed = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            string data = Managed.EncryptWithPasswordAsBase64String(connections, BackupManager.GetBackupPassword(engine.DataSource), BackupPasswordIterations);
            return Call(engine, tokenRefreshed, client => client.SaveBackup(engine.DataSource.Name, data, entryCount, itemCount, manualBackup));
        }

        public static RDMOBackupHistory[] GetBackupHistory(string dataSourceName, bool tokenRefreshed = false)
        {
            return Call(null, tokenRefreshed, client => client.GetBackupHistory(dataSourceName));
        }

        /// <summary>
        /// The entries of one backup; null when the service has no such backup. A wrong backup
        /// password shows its message and gives null when showError is set, and throws otherwise.
        /// </summary>
        public static Connection[] Restore(BaseConnectionDataSource dataSource, string dataSourceName, int historyId, string backupPassword, bool showError)
        {
            string data = Call(null, false, client => client.GetBackup(dataSourceName ?? dataSource.Name, historyId));
            if (data == null)
            {
                return null;
            }

            try
            {
                return SerializationManager.LoadObjectFromString<Connection[]>(Managed.DecryptWithPasswordAsUtf8String(data, backupPassword, BackupPasswordIterations));
            }
            catch (DaldevelCryptoException) when (showError)
            {
                UIService.ShowErrorMessage(MsgResources.TheBackupPasswordIsInvalid, false, false);
                return null;
            }
        }

        private static T Call<T>(ConnectionEngine engine, bool tokenRefreshed, Func<RDMOWebApiClient, T> call)
        {
            var client = CloudManager.OnlineAccount ?? throw new InvalidOperationException(MsgResources.LogInToTheOnlineServiceFirst);
            try
            {
                return call(client);
            }
            catch (UnauthorizedAccessException) when (!tokenRefreshed)
            {
                EngineCurrencyManager.AssertNotNull(ref engine);
                client.RefreshToken(engine);
                return call(client);
            }
        }
    }
}
