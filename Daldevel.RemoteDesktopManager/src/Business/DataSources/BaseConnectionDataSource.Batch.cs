using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// Saving many entries at once (a batch writes the store once, when it ends), deleting them,
    /// and the state a synchronizer checks before it runs.
    /// </summary>
    public partial class BaseConnectionDataSource
    {
        private int batchDepth;
        private bool savePending;

        /// <summary>
        /// The engine that works on this data source.
        /// </summary>
        [XmlIgnore]
        public ConnectionEngine Engine { get; set; }

        public string IDString => ID.ToString();

        /// <summary>
        /// Working from the offline copy, without the store.
        /// </summary>
        [XmlIgnore]
        public bool IsOffline { get; set; }

        /// <summary>
        /// A local file keeps no users of its own: only server data sources log the user in.
        /// </summary>
        public bool IsSecuritySupported => IsHub || IsHubPersonal;

        public bool IsHub => DataSourceType == DataSourceType.Hub;

        public bool IsHubPersonal => DataSourceType == DataSourceType.HubPersonal;

        /// <summary>
        /// From now until the matching EndBatch, saves are kept in memory and written once.
        /// </summary>
        public void BeginBatch(ConnectionEngine engine)
        {
            lock (connections)
            {
                batchDepth++;
            }
        }

        public void EndBatch(ConnectionEngine engine)
        {
            lock (connections)
            {
                if (batchDepth == 0 || --batchDepth > 0 || !savePending)
                {
                    return;
                }

                savePending = false;
            }

            Save();
        }

        /// <summary>
        /// Adds or replaces every entry given, then writes the store once.
        /// </summary>
        public void SaveConnections(ConnectionEngine engine, Connection[] newConnections)
        {
            BeginBatch(engine);

            try
            {
                foreach (var connection in newConnections)
                {
                    SaveConnection(connection);
                }
            }
            finally
            {
                EndBatch(engine);
            }
        }

        public void DeleteConnection(Connection connection)
        {
            lock (connections)
            {
                connections.RemoveAll(c => c.ID == connection.ID);
            }

            Save();
        }

        /// <summary>
        /// Within a batch, marks the store to be written when the batch ends; true when the write
        /// waits.
        /// </summary>
        private bool DeferSave()
        {
            lock (connections)
            {
                savePending |= batchDepth > 0;
                return batchDepth > 0;
            }
        }
    }
}
