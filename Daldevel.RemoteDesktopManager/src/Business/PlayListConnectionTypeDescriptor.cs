/*
 * Describes the play list type in the Other category. It reports no host and no external mode, so
 * it is not tied to a single remote machine.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PlayListConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.PlayList;

        public override string Name => "Play list";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Other;

        public override bool HasHost => false;

        public override bool SupportExternal => false;
    }
}
