using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes the sessions of one kind. Each engine works on its own copy. A session of
    /// a kind that opens embedded is shown in an embedded view from the moment it connects until
    /// it closes.
    /// </summary>
    public abstract class ConnectionConnectorDescriptor
    {
        public ConnectionTypeDescriptor Descriptor { get; set; }

        public ConnectionEngine Engine { get; private set; }

        /// <summary>
        /// Whether the sessions of this kind speak RDP.
        /// </summary>
        protected virtual bool IsRDP => false;

        public virtual ConnectionConnectorDescriptor NewInstance()
        {
            var copy = (ConnectionConnectorDescriptor)MemberwiseClone();
            copy.Engine = null;
            return copy;
        }

        public void LoadEngine(ConnectionEngine engine)
        {
            Engine = engine;
        }

        public virtual void AfterConnect(Connection connection)
        {
            if (Descriptor.SupportEmbedded)
            {
                EmbeddedViewService.Open(connection, IsRDP);
            }
        }

        public virtual void AfterClose(ConnectionResult connectionResult)
        {
            EmbeddedViewService.Close(connectionResult.Connection);
        }
    }
}
