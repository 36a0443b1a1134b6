/*
 * Describes the session tool kind as a tool-category type named "Session tool", with no host and
 * no external opening, each given as a fixed override.
 */
namespace Daldevel.RemoteDesktopManager.Business.SessionTools
{
    public class SessionToolDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.SessionTools;

        public override string Name => "Session tool";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Tool;

        public override bool HasHost => false;

        public override bool SupportExternal => false;
    }
}
