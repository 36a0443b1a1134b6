using System.Linq;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using SyncSources;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Keeps an RDP entry for each computer of a directory (Sync.Source names it), by the
    /// computer's name, with its address as host.
    /// </summary>
    public class ActiveDirectorySyncDescriptor : SyncTypeDescriptor
    {
        public override string Name => "Active Directory";

        public override SyncConnectionType ConnectionType => SyncConnectionType.ActiveDirectory;

        public override void Sync(SyncConnectionResult result, Connection connection)
        {
            Synchronize(result, connection, () => DirectorySource.ReadComputers(connection.Sync.Source).Select(c => new Connection { ConnectionType = RemoteDesktopManager.ConnectionType.RemoteDesktop, Name = c.Name, Url = c.Address }));
        }

        protected override bool Update(Connection entry, Connection found)
        {
            var changed = entry.Url != found.Url;
            entry.Url = found.Url;
            return changed;
        }
    }
}
