using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The privileged account the user keeps in the data source.
    /// </summary>
    public class CredentialMyPrivilegedAccountResolver : CredentialResolver
    {
        public CredentialMyPrivilegedAccountResolver(ConnectionEngine engine, CredentialsConnection credentials)
            : base(engine, credentials)
        {
        }

        protected override Connection FindSource(Connection connection)
        {
            return Engine.DataSource.MyPrivilegedAccount;
        }
    }
}
