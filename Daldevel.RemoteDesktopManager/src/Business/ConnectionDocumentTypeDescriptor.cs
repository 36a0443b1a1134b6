/*
 * A document kind shown inside the application, not tied to a host.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ConnectionDocumentTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.ConnectionDocument;

        public override string Name => "Document";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Document;

        /// <summary>
        /// This also turns off credentials and ping, which default to HasHost.
        /// </summary>
        public override bool HasHost => false;

        public override bool SupportEmbedded => true;
    }
}
