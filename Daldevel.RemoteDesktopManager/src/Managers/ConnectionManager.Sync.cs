using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The data source in use, and deleting its entries.
    /// </summary>
    public static partial class ConnectionManager
    {
        public static string DataSourceID => EngineCurrencyManager.DataSourceEngine?.DataSource.IDString;

        public static void DeleteConnection(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            engine.DataSource.DeleteConnection(connection);
        }
    }
}
