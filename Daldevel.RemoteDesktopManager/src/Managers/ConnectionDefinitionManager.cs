using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Tells kinds of entries apart. With includeRelated, each question also counts the kinds that
    /// stand in for the kind asked about.
    /// </summary>
    public static class ConnectionDefinitionManager
    {
        /// <summary>
        /// The provider type of the PAM providers that only hold script settings.
        /// </summary>
        public const string ScriptConfigurationProviderType = "ScriptConfiguration";

        /// <summary>
        /// Related: a data source entry.
        /// </summary>
        public static bool IsRootType(Connection connection, bool includeRelated)
        {
            return connection != null && (connection.ConnectionType == ConnectionType.DataSourceRoot || (includeRelated && connection.ConnectionType == ConnectionType.DataSource));
        }

        /// <summary>
        /// Related: template groups and smart folders.
        /// </summary>
        public static bool IsGroupType(Connection connection, bool includeRelated)
        {
            return connection != null && (connection.ConnectionType == ConnectionType.Group
                || (includeRelated && (connection.ConnectionType == ConnectionType.TemplateGroup || connection.ConnectionType == ConnectionType.SmartFolder)));
        }

        /// <summary>
        /// Related: PAM providers.
        /// </summary>
        public static bool IsPamType(Connection connection, bool includeRelated)
        {
            return connection != null && (connection.ConnectionType == ConnectionType.PamSecret || (includeRelated && connection.ConnectionType == ConnectionType.PamProvider));
        }

        /// <summary>
        /// Related: the providers that only hold script settings.
        /// </summary>
        public static bool IsPamProviderType(Connection connection, bool includeRelated)
        {
            return connection != null && connection.ConnectionType == ConnectionType.PamProvider && (includeRelated || !IsPamScriptConfigurationType(connection, false));
        }

        public static bool IsPamScriptConfigurationType(Connection connection, bool includeRelated)
        {
            return connection != null && connection.ConnectionType == ConnectionType.PamProvider && connection.PAMProvider.ProviderType == ScriptConfigurationProviderType;
        }
    }
}
