/*
 * Intel AMT entries: console category with default port 16992; scheme, embedding and the other
 * traits come from the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class IntelAMTConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.IntelAMT;

        public override string Name => "Intel AMT";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Console;

        public override int DefaultPort => 16992;
    }
}
