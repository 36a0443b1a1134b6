/*
 * A web kind opened embedded, over HTTPS.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class CitrixWebConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.CitrixWeb;

        public override string Name => "Citrix Web";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Web;

        public override int DefaultPort => 443;

        public override string UrlScheme => "https";

        /// <summary>
        /// This also turns on fullscreen, session recording and connection overrides, whose base
        /// defaults follow SupportEmbedded.
        /// </summary>
        public override bool SupportEmbedded => true;
    }
}
