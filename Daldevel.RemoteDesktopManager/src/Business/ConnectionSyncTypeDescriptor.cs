/*
 * A synchronizer kind, with neither a host nor an external program.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ConnectionSyncTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.ConnectionSync;

        public override string Name => "Synchronizer";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Synchronizer;

        public override bool HasHost => false;

        /// <summary>
        /// So CanCloseWithKillProcess and SupportExternalInSubMode also answer false.
        /// </summary>
        public override bool SupportExternal => false;
    }
}
