/*
 * Describes the X Window kind by its name, default OS "Linux" and default port 6000, and keeps the
 * base category.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class XWindowConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.XWindow;

        public override string Name => "X Window";

        public override string DefaultOS => "Linux";

        public override int DefaultPort => 6000;
    }
}
