namespace Daldevel.RemoteDesktopManager.Business.Connectors.Results
{
    /// <summary>
    /// The outcome of opening an entry: the entry opened, and when it was opened from a copy, the
    /// ID of the original entry.
    /// </summary>
    public class ConnectionResult
    {
        public Connection Connection { get; set; }

        public string OriginalConnectionID { get; set; }

        public bool Success { get; set; }
    }
}
