/*
 * Fills in the AWS console kind over the base descriptor: a cloud kind with no host that takes
 * credentials, and opens embedded but not externally.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class AwsConsoleConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.AwsConsole;

        public override string Name => "AWS console";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Cloud;

        public override bool HasHost => false;

        public override bool SupportCredentials => true;

        public override bool SupportEmbedded => true;

        public override bool SupportExternal => false;
    }
}
