using System;

namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    /// <summary>
    /// One backup of a data source kept by the online service.
    /// </summary>
    public class RDMOBackupHistory
    {
        public int ID { get; set; }

        public string DataSourceName { get; set; }

        public DateTime Date { get; set; }

        public int EntryCount { get; set; }

        public int ItemCount { get; set; }

        public bool ManualBackup { get; set; }
    }
}
