namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    /// <summary>
    /// The online service's answer to a backup: the history ID it was stored under, or why it was refused.
    /// </summary>
    public class RDMOSaveBackupResult
    {
        public bool Success { get; set; }

        public int HistoryID { get; set; }

        public string Message { get; set; }
    }
}
