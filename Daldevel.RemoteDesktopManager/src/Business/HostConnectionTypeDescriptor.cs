/*
 * Host entries belong to the information category and return false for both SupportOpen and
 * SupportExternal, so this kind reports no way to open.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class HostConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Host;

        public override string Name => "Host";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Information;

        public override bool SupportOpen => false;

        public override bool SupportExternal => false;
    }
}
