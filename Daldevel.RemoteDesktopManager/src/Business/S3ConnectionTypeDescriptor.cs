/*
 * Describes the Amazon S3 type in the Cloud category. It reports no host, credential support and
 * embedded support, with no external mode, so S3 entries open only within the application.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class S3ConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.S3;

        public override string Name => "Amazon S3";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Cloud;

        public override bool HasHost => false;

        public override bool SupportCredentials => true;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
