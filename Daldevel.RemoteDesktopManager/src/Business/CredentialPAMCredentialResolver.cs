/*
 * Resolves credentials from the PAM account entry named by PamCredentialID, found through the
 * engine.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The PAM account the entry names (PamCredentialID).
    /// </summary>
    public class CredentialPAMCredentialResolver : CredentialResolver
    {
        public CredentialPAMCredentialResolver(ConnectionEngine engine, CredentialsConnection credentials)
            : base(engine, credentials)
        {
        }

        protected override Connection FindSource(Connection connection)
        {
            // Only the second item of the lookup is used; when it is null the base resolver leaves
            // values unset and asks for credentials.
            return Engine.FindConnectionEx(connection.PamCredentialID).Item2;
        }
    }
}
