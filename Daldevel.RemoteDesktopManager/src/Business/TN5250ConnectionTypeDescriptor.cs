/*
 * Describes the TN5250 kind as a terminal-category type with default port 23 and embedded support;
 * its members only return constants.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class TN5250ConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.TN5250;

        public override string Name => "TN5250";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Terminal;

        public override int DefaultPort => 23;

        public override bool SupportEmbedded => true;
    }
}
