/*
 * Forwards PMPro lookups to the static PMProManager without keeping any state. Account name and
 * password are read per credentials entry, while local tokens are listed or resolved against an
 * engine.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class PMProService : IPMProService
    {
        public string ServiceName => "PMProService";

        public string GetAccountName(CredentialsConnection connection)
        {
            return PMProManager.GetAccountName(connection);
        }

        public PMProToken[] GetAllLocalTokens(ConnectionEngine engine)
        {
            return PMProManager.GetAllLocalTokens(engine);
        }

        public string GetPassword(CredentialsConnection connection)
        {
            return PMProManager.GetPassword(connection);
        }

        /// <summary>
        /// Returns what the manager resolves the stored token string to, using the given engine.
        /// </summary>
        public string ResolveLocalToken(ConnectionEngine engine, string storedToken)
        {
            return PMProManager.ResolveLocalToken(engine, storedToken);
        }
    }
}
