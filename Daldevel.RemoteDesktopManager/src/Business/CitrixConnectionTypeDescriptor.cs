/*
 * A remote-session kind in the default category; with no URL scheme, GetHostUrl returns host:1494
 * when no port is set.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class CitrixConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Citrix;

        public override string Name => "Citrix ICA/HDX";

        public override int DefaultPort => 1494;
    }
}
