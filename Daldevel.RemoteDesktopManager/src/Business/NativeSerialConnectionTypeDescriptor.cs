/*
 * Serial entries: terminal category with HasHost false, since no host is given, reported as
 * opening embedded only through SupportEmbedded true and SupportExternal false.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class NativeSerialConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Serial;

        public override string Name => "Serial";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Terminal;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
