namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the user may do with the entries of an engine's data source. The local data source
    /// keeps no user rights: its user may view and edit each of its entries.
    /// </summary>
    public class ConnectionSecurity
    {
        public bool CanEdit(Connection connection)
        {
            return connection != null;
        }

        public bool CanViewPassword(Connection connection, bool checkSupportCopyCredentials)
        {
            return connection != null;
        }
    }
}
