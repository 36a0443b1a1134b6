using System;
using System.IO;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The data sources the user has set up, as the options keep them, and the one in use.
    /// </summary>
    public static class DataSourceManager
    {
        /// <summary>
        /// The data sources of the options, with the one in use when it isn't among them.
        /// </summary>
        public static BaseConnectionDataSource[] DataSources
        {
            get
            {
                BaseConnectionDataSource[] dataSources = OptionManager.Options.DataSources;
                BaseConnectionDataSource current = EngineCurrencyManager.DataSourceEngine?.DataSource;

                return current == null || dataSources.Contains(current) ? dataSources : dataSources.Append(current).ToArray();
            }
        }

        /// <summary>
        /// The default data source of the options; without one, the local XML file of entries in
        /// the program's folder, whose ID the options keep.
        /// </summary>
        public static BaseConnectionDataSource DefaultDataSource
        {
            get
            {
                BaseConnectionDataSource[] dataSources = OptionManager.Options.DataSources;
                BaseConnectionDataSource dataSource = dataSources.FirstOrDefault(d => d.ID == OptionManager.Options.DefaultDataSourceID) ?? dataSources.FirstOrDefault();
                if (dataSource != null)
                {
                    return dataSource;
                }

                if (OptionManager.Options.DefaultDataSourceID == Guid.Empty)
                {
                    OptionManager.SetDataSourceToDefault(Guid.NewGuid());
                    OptionManager.SaveOptions();
                }

                return new BaseConnectionDataSource { ID = OptionManager.Options.DefaultDataSourceID, Name = LocalDataSourceName, DataSourceType = DataSourceType.Xml, FileName = Path.Combine(FileManager.ApplicationDataDirectory, "Connections.xml") };
            }
        }

        private const string LocalDataSourceName = "Local";

        /// <summary>
        /// Loads the data source's entries and makes it the one in use.
        /// </summary>
        public static ConnectionEngine OpenDataSource(BaseConnectionDataSource dataSource)
        {
            ConnectionEngine engine = new ConnectionEngine(dataSource);
            dataSource.Load();
            EngineCurrencyManager.DataSourceEngine = engine;
            return engine;
        }

        /// <summary>
        /// Whether the data source in use is a password hub.
        /// </summary>
        public static bool IsHub => EngineCurrencyManager.DataSourceEngine?.DataSource.IsHub == true;
    }
}
