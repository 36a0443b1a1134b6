using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The connector of a kind that is kept only so that its entries still resolve: its sessions
    /// are no longer shown in an embedded view.
    /// </summary>
    public class DeprecatedConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
        public override void AfterConnect(Connection connection)
        {
            EmbeddedViewService.Close(connection);
        }
    }
}
