namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How far credentials are to be resolved for an entry and for what.
    /// </summary>
    public class CredentialResolveParameters
    {
        public CredentialResolveParameters(Connection connection, CredentialRepositoryDestination destination)
        {
            Connection = connection;
            Destination = destination;
        }

        public Connection Connection { get; }

        public CredentialRepositoryDestination Destination { get; }

        public CredentialResolveMode CredentialResolveMode { get; set; } = CredentialResolveMode.Partial;
    }
}
