namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What an export of entries carries and leaves out.
    /// </summary>
    public class ConnectionExportSettings
    {
        public bool IncludeCredentials { get; set; }

        public bool ResolveSensitivesAndPasswords { get; set; }

        /// <summary>
        /// Keeps only the entry's main folder, without the other folders it is shown in.
        /// </summary>
        public bool ExcludeShortcuts { get; set; }

        public bool RemovePermissions { get; set; }

        public bool RememberFavorites { get; set; }

        /// <summary>
        /// Adds the sub-entries and the credential entries the exported entries use.
        /// </summary>
        public bool IncludeRelated { get; set; }

        public bool RemoveAllGroups { get; set; }

        public bool IncludeAttachments { get; set; }

        public bool IncludeDocumentation { get; set; }

        public bool LogExport { get; set; }
    }
}
