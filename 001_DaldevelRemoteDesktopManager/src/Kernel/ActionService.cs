using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static partial class ActionService
    {
        /// <summary>
        /// Puts the credentials the entry uses in place of its own: those entered for this opening,
        /// else those of the credential entry it points at (a data entry points from its data
        /// entry part). An entry that points at nothing stored keeps its own.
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

                if (source == null || source.ID == connection.ID)
                {
                    return;
                }

                credentials = ConnectionTypeManager.GetHostCredentialInfo(sourceEngine, source.Copy(), connection, CredentialRepositoryDestination.ResolveConnection);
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
