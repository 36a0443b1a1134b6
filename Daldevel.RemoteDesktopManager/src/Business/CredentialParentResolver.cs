using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The credentials of the entry this one is a sub-entry of.
    /// </summary>
    public class CredentialParentResolver : CredentialResolver
    {
        public CredentialParentResolver(ConnectionEngine engine, CredentialsConnection credentials)
            : base(engine, credentials)
        {
        }

        protected override Connection FindSource(Connection connection)
        {
            return Engine.FindConnectionEx(connection.ParentID).Item2;
        }
    }
}
