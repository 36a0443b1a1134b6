using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The data sources the user has set up, as the options keep them.
    /// </summary>
    public static class DataSourceManager
    {
        public static BaseConnectionDataSource[] DataSources => OptionManager.Options.DataSources;
    }
}
