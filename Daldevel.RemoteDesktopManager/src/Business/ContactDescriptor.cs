/*
 * Describes the contact entry type: an information entry under the Meta type, with no host, which
 * can be opened neither in the application nor externally.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class ContactDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Meta;

        public override string Name => "Contact";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Information;

        public override bool HasHost => false;

        public override bool SupportOpen => false;

        public override bool SupportExternal => false;
    }
}
