/*
 * Describes the Dameware kind by overriding base descriptor values: port 6129 by default and no
 * macOS support.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DamewareConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Dameware;

        public override string Name => "Dameware";

        public override int DefaultPort => 6129;

        public override bool SupportMacOS => false;
    }
}
