/*
 * Fills in the Azure kind: cloud, no host, credentials supported, embedded but not external; the
 * blob and table storage kinds set the same values.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AzureConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Azure;

        public override string Name => "Azure";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Cloud;

        public override bool HasHost => false;

        public override bool SupportCredentials => true;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
