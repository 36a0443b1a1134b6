namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One line of an entry's activity log: the entry, where it is kept, and what happened.
    /// </summary>
    public class LogConnectionInformationInfo
    {
        public LogConnectionInformationInfo(Connection connection, string dataSourceId, string repositoryId, string message)
        {
            Connection = connection;
            DataSourceID = dataSourceId;
            RepositoryID = repositoryId;
            Message = message;
        }

        public Connection Connection { get; }

        public string DataSourceID { get; }

        public string RepositoryID { get; }

        public string Message { get; }
    }
}
