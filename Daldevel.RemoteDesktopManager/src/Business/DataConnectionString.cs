namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A database connection string as a database entry, a database group or a connection-string
    /// credential keeps it.
    /// </summary>
    public class DataConnectionString
    {
        public string ConnectionString { get; set; }

        public string Provider { get; set; }
    }
}
