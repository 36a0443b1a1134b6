namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings of a synchronizer entry: which source it reads (Source, for the stand-in
    /// sources a local JSON file), where the entries it adds go, and what becomes of the entries it
    /// created that the source no longer holds.
    /// </summary>
    public class SyncConnection
    {
        public SyncConnectionType SyncType { get; set; }

        public string ConnectionSubType { get; set; }

        public string Source { get; set; }

        /// <summary>
        /// Run by the automatic passes, not only when the user starts it.
        /// </summary>
        public bool AutomaticSync { get; set; }

        /// <summary>
        /// Shows nothing when the run is over.
        /// </summary>
        public bool IsSilent { get; set; }

        /// <summary>
        /// The group the new entries go in; empty for the synchronizer's own group.
        /// </summary>
        public string DestinationGroup { get; set; }

        public SyncEntryMismatchAction EntryMismatchAction { get; set; }

        /// <summary>
        /// Where Move puts the entries the source no longer holds, ahead of their own group.
        /// </summary>
        public string EntryMismatchDestinationGroup { get; set; }

        /// <summary>
        /// The status message Expire gives; empty for the default text.
        /// </summary>
        public string EntryMismatchExpirationMessage { get; set; }
    }
}
