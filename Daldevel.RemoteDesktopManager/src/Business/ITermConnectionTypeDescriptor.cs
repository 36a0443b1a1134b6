/*
 * iTerm entries: terminal category with macOS as the default operating system string, default port
 * 22 and the ssh URL scheme.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ITermConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.ITerm;

        public override string Name => "iTerm";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Terminal;

        public override string DefaultOS => "macOS";

        public override int DefaultPort => 22;

        public override string UrlScheme => "ssh";
    }
}
