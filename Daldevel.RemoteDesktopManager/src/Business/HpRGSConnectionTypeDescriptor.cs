/*
 * HP RGS entries: default port 42966 and SupportMacOS returning false; every other trait is
 * inherited from the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class HpRGSConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.HpRGS;

        public override string Name => "HP RGS";

        public override int DefaultPort => 42966;

        public override bool SupportMacOS => false;
    }
}
