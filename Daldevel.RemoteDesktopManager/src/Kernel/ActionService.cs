using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static partial class ActionService
    {
        /// <summary>
        /// Puts the credentials the entry uses in place of its own: those entered for this opening,
        /// else those of the built-in resolver or the credential entry it points at (a data entry
        /// points from its data entry part). An entry with the default credentials, or that points
        /// at nothing stored, keeps its own.
        /// </summary>
        public static void ResolvePasswords(ConnectionEngine engine, Connection connection, OpenConnectionParameter openConnectionParameters)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            ResolveStoredPasswords(engine, connection);
            var isDataEntry = connection.ConnectionType == ConnectionType.DataEntry;
            var credentials = openConnectionParameters?.Credentials;

            if (credentials == null)
            {
                var credentialId = isDataEntry ? connection.DataEntry.CredentialConnectionID : connection.CredentialConnectionID;
                var (sourceEngine, source) = engine.FindConnectionEx(credentialId);
                var resolver = credentialId == DefaultCredentialID ? null : ConnectionTypeManager.GetStaticCredentialResolver(engine, connection, credentialId);

                if (resolver != null)
                {
                    resolver.Resolve(connection, true);
                    credentials = new CredentialInfo { UserName = resolver.UserName, Domain = resolver.Domain, Password = resolver.Password };
                }
                else if (source == null || source.ID == connection.ID)
                {
                    return;
                }
                else
                {
                    credentials = ConnectionTypeManager.GetHostCredentialInfo(sourceEngine, source.Copy(), connection, CredentialRepositoryDestination.ResolveConnection);
                }
            }

            if (isDataEntry)
            {
                connection.DataEntry.UserName = credentials.UserName;
                connection.DataEntry.Domain = credentials.Domain;
                connection.DataEntry.Password = credentials.Password;
                return;
            }

            ConnectionTypeManager.SetHostUserName(engine, connection, credentials.UserName);
            ConnectionTypeManager.SetHostDomain(engine, connection, credentials.Domain);
            ConnectionTypeManager.SetHostPassword(engine, connection, credentials.Password);
        }
    }
}
