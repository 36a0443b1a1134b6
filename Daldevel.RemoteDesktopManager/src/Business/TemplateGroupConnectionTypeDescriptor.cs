/*
 * Describes the template group kind as a group-category type with no host that supports neither
 * opening nor external opening; all of its members are constant overrides.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class TemplateGroupConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.TemplateGroup;

        public override string Name => "Template group";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Group;

        public override bool HasHost => false;

        public override bool SupportOpen => false;

        public override bool SupportExternal => false;
    }
}
