/*
 * Describes the Radmin type with default port 4899, the standard Radmin port. It reports no macOS
 * support.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class RadminConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Radmin;

        public override string Name => "Radmin";

        public override int DefaultPort => 4899;

        public override bool SupportMacOS => false;
    }
}
