/*
 * Forwards online backup, backup history and restore requests to the static OnlineBackupManager
 * and keeps no state of its own.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class OnlineBackupService : IOnlineBackupService
    {
        public string ServiceName => "OnlineBackupService";

        public RDMOSaveBackupResult Backup(ConnectionEngine engine, string connections, int entryCount, int itemCount, bool manualBackup, bool tokenRefreshed = false)
        {
            return OnlineBackupManager.Backup(engine, connections, entryCount, itemCount, manualBackup, tokenRefreshed);
        }

        public RDMOBackupHistory[] GetBackupHistory(string dataSourceName, bool tokenRefreshed = false)
        {
            return OnlineBackupManager.GetBackupHistory(dataSourceName, tokenRefreshed);
        }
        /// <summary>
        /// Unlike the other members, this one supplies inputs itself. It takes the data source from
        /// the engine, looks up that source's backup password through BackupManager, and always
        /// passes true as the final argument to the manager.
        /// </summary>
        public Connection[] Restore(ConnectionEngine engine, string dataSourceName, int historyId)
        {
            return OnlineBackupManager.Restore(engine.DataSource, dataSourceName, historyId, BackupManager.GetBackupPassword(engine.DataSource), true);
        }
    }
}
