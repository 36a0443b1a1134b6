using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The credentials the user keeps as "my personal credentials" in the data source.
    /// </summary>
    public class CredentialMyPersonalCredentialResolver : CredentialResolver
    {
        public CredentialMyPersonalCredentialResolver(ConnectionEngine engine, CredentialsConnection credentials)
            : base(engine, credentials)
        {
        }

        protected override Connection FindSource(Connection connection)
        {
            return Engine.DataSource.MyPersonalCredentials;
        }
    }
}
