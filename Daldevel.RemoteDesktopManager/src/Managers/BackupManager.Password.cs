using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class BackupManager
    {
        /// <summary>
        /// The password that protects the data source's backups.
        /// </summary>
        public static string GetBackupPassword(BaseConnectionDataSource dataSource)
        {
            return dataSource.BackupPassword;
        }
    }
}
