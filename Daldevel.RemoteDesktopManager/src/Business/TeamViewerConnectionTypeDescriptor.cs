/*
 * Describes the TeamViewer kind by its name and default port 5938, and leaves ConnectionCategory
 * to the base class.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class TeamViewerConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.TeamViewer;

        public override string Name => "TeamViewer";

        public override int DefaultPort => 5938;
    }
}
