using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The repository in use: that of the engine of the data source in use.
    /// </summary>
    public static class RepositoryManager
    {
        public static string RepositoryID => EngineCurrencyManager.DataSourceEngine?.RepositoryID;

        /// <summary>
        /// Whether the data source and repository are still open: the shared, user or global
        /// repository of the data source in use.
        /// </summary>
        public static bool IsCurrentRepository(string dataSourceId, string repositoryId)
        {
            var engine = EngineCurrencyManager.DataSourceEngine;

            if (engine == null)
            {
                return false;
            }

            foreach (var repositoryEngine in new[] { engine.SharedEngine, engine.UserEngine, engine.GlobalEngine })
            {
                if (string.Equals(repositoryEngine.DataSource.IDString, dataSourceId, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(repositoryEngine.RepositoryID ?? string.Empty, repositoryId ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
