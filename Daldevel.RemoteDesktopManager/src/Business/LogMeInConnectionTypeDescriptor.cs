/*
 * LogMeIn entries: a web-category kind whose HasHost returns false; port, scheme and other traits
 * come from the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class LogMeInConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.LogMeIn;

        public override string Name => "LogMeIn";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Web;

        public override bool HasHost => false;
    }
}
