using System;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using SyncSources;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Keeps an entry for each instance of a cloud account (Sync.Source names it), by the
    /// instance's name, with its address as host: RDP for a Windows instance, SSH for the others.
    /// </summary>
    public class EC2SyncDescriptor : SyncTypeDescriptor
    {
        public override string Name => "EC2";

        public override SyncConnectionType ConnectionType => SyncConnectionType.Cloud;

        public override string SubType => "EC2";

        public override void Sync(SyncConnectionResult result, Connection connection)
        {
            Synchronize(result, connection, () => CloudSource.ReadInstances(connection.Sync.Source).Select(i => new Connection
            {
                ConnectionType = string.Equals(i.Platform, "windows", StringComparison.OrdinalIgnoreCase) ? RemoteDesktopManager.ConnectionType.RemoteDesktop : RemoteDesktopManager.ConnectionType.SSHShell,
                Name = i.Name,
                Url = i.Address
            }));
        }

        protected override bool Update(Connection entry, Connection found)
        {
            var changed = entry.Url != found.Url;
            entry.Url = found.Url;
            return changed;
        }
    }
}
