using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Credential entries: their kinds, and the resolver that reads each kind's credentials.
    /// </summary>
    public static class CredentialTypeManager
    {
        private const string EntryName = "Credential";

        /// <summary>
        /// One descriptor for each kind of credential entry.
        /// </summary>
        public static EntryKindDescriptor[] Descriptors => Array.ConvertAll(Enum.GetValues<CredentialResolverConnectionType>(), type => Find(null, type, null));

        /// <summary>
        /// A kind is supported when it has a resolver.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine, CredentialsConnection credentials)
        {
            return GetResolver(engine, credentials) != null;
        }

        public static EntryKindDescriptor Find(ConnectionEngine engine, CredentialResolverConnectionType credentialType, string connectionSubType)
        {
            return Enum.IsDefined(credentialType) ? new EntryKindDescriptor(EntryName, credentialType.ToString(), connectionSubType) : null;
        }

        /// <summary>
        /// The kinds kept in the entry itself are read from it. A data source security credential
        /// has no resolver in a local data source, which has no users.
        /// </summary>
        public static CredentialResolver GetResolver(ConnectionEngine engine, CredentialsConnection credentials)
        {
            switch (credentials?.CredentialType)
            {
                case CredentialResolverConnectionType.None:
                case CredentialResolverConnectionType.PrivateKey:
                case CredentialResolverConnectionType.CredentialConnectionString:
                case CredentialResolverConnectionType.DVLSDocumentCredential:
                    return new CredentialNoneResolver(engine, credentials);
                default:
                    return null;
            }
        }

        public static CredentialResolver ResolveCredentials(ConnectionEngine engine, Connection connection)
        {
            return ResolveCredentials(engine, connection, null, CredentialRepositoryDestination.None, CredentialResolveMode.Partial, true);
        }

        /// <summary>
        /// The resolver of the entry's kind, having read its credentials; null for a kind without
        /// one. Resolve parameters whose mode is not a resolving one turn resolving off.
        /// </summary>
        public static CredentialResolver ResolveCredentials(ConnectionEngine engine, Connection connection, Connection owner,
            CredentialRepositoryDestination destination, CredentialResolveMode resolveMode, bool resolving,
            CredentialResolveParameters resolveParameters = null, OpenConnectionParameter openConnectionParameters = null)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            var resolver = GetResolver(engine, connection.Credentials);

            if (resolver == null)
            {
                return null;
            }

            resolving = resolving && IsResolving(resolveMode) && (resolveParameters == null || IsResolving(resolveParameters.CredentialResolveMode));
            resolver.Resolve(connection, resolving);
            return resolver;
        }

        /// <summary>
        /// Before an entry runs, puts the credentials it points at in place of its own, unless the
        /// parameters' mode resolves nothing.
        /// </summary>
        public static void PrepareCredentials(ConnectionEngine engine, Connection connection, CredentialResolveParameters resolveParameters)
        {
            if (IsResolving(resolveParameters.CredentialResolveMode))
            {
                Kernel.ActionService.ResolvePasswords(engine, connection, (OpenConnectionParameter)null);
            }
        }

        public static bool IsResolving(CredentialResolveMode resolveMode)
        {
            return resolveMode != CredentialResolveMode.None;
        }

        /// <summary>
        /// Only the kinds whose password is kept in the entry have a password history.
        /// </summary>
        public static bool SupportPasswordHistory(CredentialResolverConnectionType credentialType)
        {
            return credentialType == CredentialResolverConnectionType.None || credentialType == CredentialResolverConnectionType.PrivateKey;
        }

        public static DataConnectionString GetConnectionString(Connection connection)
        {
            return connection.Credentials.CredentialType == CredentialResolverConnectionType.CredentialConnectionString ? connection.Credentials.ConnectionString : null;
        }

        public static void SetConnectionString(Connection connection, DataConnectionString connectionString)
        {
            if (connection.Credentials.CredentialType == CredentialResolverConnectionType.CredentialConnectionString)
            {
                connection.Credentials.ConnectionString = connectionString;
            }
        }

        public static DataPrivateKey GetPrivateKey(Connection connection)
        {
            return connection.Credentials.CredentialType == CredentialResolverConnectionType.PrivateKey ? connection.Credentials.PrivateKey : null;
        }

        public static void SetPrivateKey(Connection connection, DataPrivateKey privateKey)
        {
            if (connection.Credentials.CredentialType == CredentialResolverConnectionType.PrivateKey)
            {
                connection.Credentials.PrivateKey = privateKey;
            }
        }
    }
}
