namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The settings a data source keeps for everyone who uses it.
    /// </summary>
    public class DataSourceSettings
    {
        /// <summary>
        /// Whether the data source is locked when the application closes.
        /// </summary>
        public DefaultBoolean AutoLockOnClose { get; set; }

        /// <summary>
        /// Users who are not administrators may start the synchronizers too.
        /// </summary>
        public bool EnableSynchronizationByNonAdministrators { get; set; }

        /// <summary>
        /// Whether each export of entries is written to the activity log.
        /// </summary>
        public bool LogExport { get; set; }
    }
}
