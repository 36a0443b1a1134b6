using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Makes entries from the user's own settings kept in the data source: "my personal
    /// credentials", and the private key they hold as an SSH key entry.
    /// </summary>
    public static partial class TemplateManager
    {
        /// <summary>
        /// A copy of the personal credentials; when none are kept, null, or a new empty credential
        /// entry with createIfMissing.
        /// </summary>
        public static Connection CreateMyPersonalCredentials(ConnectionEngine engine, bool createIfMissing)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            var stored = engine?.DataSource.MyPersonalCredentials;

            if (stored != null)
            {
                return stored.Copy();
            }

            return createIfMissing ? new Connection { Name = Properties.UIResources.lblMyPersonalCredentials, ConnectionType = ConnectionType.Credential } : null;
        }

        /// <summary>
        /// The private key of the personal credentials as an SSH key entry, with the same ID; when
        /// they hold none, null, or a new empty SSH key entry with createIfMissing.
        /// </summary>
        public static Connection CreateMyPersonalPrivateKey(ConnectionEngine engine, bool createIfMissing)
        {
            var credentials = CreateMyPersonalCredentials(engine, false);

            if (credentials == null || credentials.Credentials.CredentialType != CredentialResolverConnectionType.PrivateKey || credentials.Credentials.PrivateKey == null)
            {
                return createIfMissing
                    ? new Connection { Name = Properties.UIResources.lblMyPersonalPrivateKey, ConnectionType = ConnectionType.SSHKey, Credentials = { CredentialType = CredentialResolverConnectionType.PrivateKey } }
                    : null;
            }

            credentials.Name = Properties.UIResources.lblMyPersonalPrivateKey;
            credentials.ConnectionType = ConnectionType.SSHKey;
            return credentials;
        }
    }
}
