using System;

namespace Daldevel.RemoteDesktopManager.Business.Connectors.Results
{
    /// <summary>
    /// The changes one synchronizer (Source) asks for: entries it takes over (AddedItemID), new
    /// ones, changed ones, and those its source no longer holds (deleted, moved or expired).
    /// </summary>
    public class SyncConnectionAction
    {
        public SyncConnectionAction(Connection source)
        {
            Source = source;
        }

        public Connection Source { get; }

        /// <summary>
        /// Existing entries that match a record of the source and now carry the synchronizer's ID.
        /// </summary>
        public Connection[] AddedItemIDConnections { get; set; } = Array.Empty<Connection>();

        public Connection[] NewConnections { get; set; } = Array.Empty<Connection>();

        public Connection[] UpdatedConnections { get; set; } = Array.Empty<Connection>();

        public Connection[] DeletedConnections { get; set; } = Array.Empty<Connection>();

        public Connection[] MovedConnections { get; set; } = Array.Empty<Connection>();

        public Connection[] ExpiredConnections { get; set; } = Array.Empty<Connection>();
    }
}
