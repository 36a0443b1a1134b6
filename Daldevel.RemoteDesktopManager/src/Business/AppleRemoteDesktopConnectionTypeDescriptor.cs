/*
 * Fills in the Apple Remote Desktop kind by overriding the base descriptor's values.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AppleRemoteDesktopConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.AppleRemoteDesktop;

        public override string Name => "Apple Remote Desktop";

        public override string DefaultOS => "macOS";

        /// <summary>
        /// 5900 is the standard VNC port, matching the vnc URL scheme below.
        /// </summary>
        public override int DefaultPort => 5900;

        public override string UrlScheme => "vnc";

        public override bool SupportEmbedded => true;
    }
}
