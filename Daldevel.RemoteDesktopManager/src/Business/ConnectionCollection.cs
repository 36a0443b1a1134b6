using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Entries of several repositories, each with the engine that holds it.
    /// </summary>
    public class ConnectionCollection : List<(ConnectionEngine Engine, Connection Connection)>
    {
        public void AddRange(ConnectionEngine engine, IEnumerable<Connection> connections)
        {
            foreach (var connection in connections)
            {
                Add((engine, connection));
            }
        }

        /// <summary>
        /// Puts a copy in place of each entry, so that work on them leaves the stored ones as they
        /// were.
        /// </summary>
        public void CloneConnections()
        {
            for (var i = 0; i < Count; i++)
            {
                this[i] = (this[i].Engine, this[i].Connection.Copy());
            }
        }
    }
}
