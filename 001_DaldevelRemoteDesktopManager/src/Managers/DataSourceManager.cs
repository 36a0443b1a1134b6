using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The data sources the user has set up, as the options keep them.
    /// </summary>
    public static class DataSourceManager
    {
        public static BaseConnectionDataSource[] DataSources => OptionManager.Options.DataSources;

        /// <summary>
        /// Whether the data source in use is a password hub.
        /// </summary>
        public static bool IsHub => EngineCurrencyManager.DataSourceEngine?.DataSource.IsHub == true;
    }
}
