/*
 * Fills in the Azure table storage kind over the base descriptor with the same cloud, no-host,
 * credential, embedded but not external values as the other Azure kinds.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AzureTableStorageConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.AzureTableStorage;

        public override string Name => "Azure table storage";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Cloud;

        public override bool HasHost => false;

        public override bool SupportCredentials => true;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
