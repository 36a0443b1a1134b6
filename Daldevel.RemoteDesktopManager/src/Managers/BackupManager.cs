using System;
using System.Collections.Generic;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Backs up the entries of a data source once it has changed: the change queues the backup,
    /// which is written when forced, at the latest when the application stops.
    /// </summary>
    public static partial class BackupManager
    {
        private static readonly List<ConnectionEngine> pendingBackups = new List<ConnectionEngine>();

        public static string BackupDirectory => Path.Combine(FileManager.ApplicationDataDirectory, "Backups");

        public static void QueueBackup(ConnectionEngine engine)
        {
            lock (pendingBackups)
            {
                if (!pendingBackups.Contains(engine))
                {
                    pendingBackups.Add(engine);
                }
            }
        }

        /// <summary>
        /// Writes each queued backup now: the entries, as their data source keeps them, in a file
        /// named after the data source and the time.
        /// </summary>
        public static void ForcePendingBackup()
        {
            ConnectionEngine[] engines;
            lock (pendingBackups)
            {
                engines = pendingBackups.ToArray();
                pendingBackups.Clear();
            }

            foreach (ConnectionEngine engine in engines)
            {
                Directory.CreateDirectory(BackupDirectory);
                string fileName = Path.Combine(BackupDirectory, $"{engine.DataSource.ID}-{DateTime.Now:yyyyMMddHHmmss}.xml");
                SerializationManager.SaveObjectToFile(engine.Connections, fileName);
            }
        }
    }
}
