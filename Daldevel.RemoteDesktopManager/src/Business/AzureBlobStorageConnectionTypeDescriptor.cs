/*
 * Fills in the Azure blob storage kind over the base descriptor: a cloud kind with no host that
 * takes credentials; embedded opening is on, external opening off.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AzureBlobStorageConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.AzureBlobStorage;

        public override string Name => "Azure blob storage";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Cloud;

        public override bool HasHost => false;

        public override bool SupportCredentials => true;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
