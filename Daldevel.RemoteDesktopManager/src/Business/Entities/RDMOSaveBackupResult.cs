namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    /// <summary>
    /// The online service's answer to a backup: whether it was stored, and its history ID.
    /// </summary>
    public class RDMOSaveBackupResult
    {
        public bool Success { get; set; }

        public int HistoryID { get; set; }
    }
}
