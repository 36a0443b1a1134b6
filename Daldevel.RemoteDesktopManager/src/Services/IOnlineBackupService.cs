/*
 * Declares the online backup service: Backup sends the connections as one string with entry and
 * item counts and a manual flag, GetBackupHistory lists a data source's backups, and Restore turns
 * one history ID back into connections.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Business.Entities;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// Backups of the data sources kept by the online service.
    /// </summary>
    public interface IOnlineBackupService
    {
        string ServiceName { get; }

        RDMOSaveBackupResult Backup(ConnectionEngine engine, string connections, int entryCount, int itemCount, bool manualBackup, bool tokenRefreshed = false);

        RDMOBackupHistory[] GetBackupHistory(string dataSourceName, bool tokenRefreshed = false);

        Connection[] Restore(ConnectionEngine engine, string dataSourceName, int historyId);
    }
}
