/*
 * GoToAssist entries: a web-category kind whose HasHost returns false; port, scheme and the
 * remaining traits are left to the base descriptor.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class GoToAssistConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.GoToAssist;

        public override string Name => "GoToAssist";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Web;

        public override bool HasHost => false;
    }
}
