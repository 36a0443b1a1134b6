using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The entry of the user's private vault that the entry names (PersonalConnectionID).
    /// </summary>
    public class CredentialPersonalCredentialResolver : CredentialResolver
    {
        public CredentialPersonalCredentialResolver(ConnectionEngine engine, CredentialsConnection credentials)
            : base(engine, credentials)
        {
        }

        protected override Connection FindSource(Connection connection)
        {
            return Engine.FindConnectionEx(connection.PersonalConnectionID).Item2;
        }
    }
}
