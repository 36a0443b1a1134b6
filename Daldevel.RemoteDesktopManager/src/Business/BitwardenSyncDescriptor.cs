using System.Linq;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using SyncSources;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Keeps a credential entry for each login item of a password vault (Sync.Source names it),
    /// by the item's name, with its user name and password.
    /// </summary>
    public class BitwardenSyncDescriptor : SyncTypeDescriptor
    {
        public override string Name => "Bitwarden";

        public override SyncConnectionType ConnectionType => SyncConnectionType.Credential;

        public override string SubType => "Bitwarden";

        /// <summary>
        /// Credential entries take nothing from a template group.
        /// </summary>
        public override bool SupportTemplateGroup => false;

        public override void Sync(SyncConnectionResult result, Connection connection)
        {
            Synchronize(result, connection, () => VaultSource.ReadItems(connection.Sync.Source).Select(i => new Connection
            {
                ConnectionType = RemoteDesktopManager.ConnectionType.Credential,
                Name = i.Name,
                Credentials = new CredentialsConnection { UserName = i.UserName, Password = i.Password }
            }));
        }

        protected override bool Update(Connection entry, Connection found)
        {
            var changed = entry.Credentials.UserName != found.Credentials.UserName || entry.Credentials.Password != found.Credentials.Password;
            entry.Credentials.UserName = found.Credentials.UserName;
            entry.Credentials.Password = found.Credentials.Password;
            return changed;
        }
    }
}
