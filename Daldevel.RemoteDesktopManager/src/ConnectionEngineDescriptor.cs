/*
 * Holds, for each pair of connection type and subtype, one type descriptor and one connector
 * descriptor, in two dictionaries that each lock on themselves so that a lookup in one doesn't
 * wait on the other. A null subtype is keyed as the empty string, so null and "" share one slot.
 * The Find methods return null when nothing is stored. The Add methods return what they stored, so
 * a caller can store a descriptor and use it in one expression.
 */
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// An engine's cache of the descriptors and connectors found for it, keyed by type and
    /// subtype.
    /// </summary>
    public class ConnectionEngineDescriptor
    {
        private readonly Dictionary<(ConnectionType, string), ConnectionTypeDescriptor> connectionTypes = new Dictionary<(ConnectionType, string), ConnectionTypeDescriptor>();
        private readonly Dictionary<(ConnectionType, string), ConnectionConnectorDescriptor> connectionConnectors = new Dictionary<(ConnectionType, string), ConnectionConnectorDescriptor>();

        public ConnectionTypeDescriptor FindConnectionType(ConnectionType connectionType, string connectionSubType)
        {
            lock (connectionTypes)
            {
                return connectionTypes.GetValueOrDefault((connectionType, connectionSubType ?? string.Empty));
            }
        }

        public ConnectionTypeDescriptor AddConnectionType(ConnectionType connectionType, string connectionSubType, ConnectionTypeDescriptor descriptor)
        {
            lock (connectionTypes)
            {
                // The indexer, unlike Dictionary.Add, replaces an earlier descriptor for the same
                // key instead of throwing.
                connectionTypes[(connectionType, connectionSubType ?? string.Empty)] = descriptor;
            }

            return descriptor;
        }

        public ConnectionConnectorDescriptor FindConnectionConnector(ConnectionType connectionType, string connectionSubType)
        {
            lock (connectionConnectors)
            {
                return connectionConnectors.GetValueOrDefault((connectionType, connectionSubType ?? string.Empty));
            }
        }

        public ConnectionConnectorDescriptor AddConnectionConnector(ConnectionType connectionType, string connectionSubType, ConnectionConnectorDescriptor connector)
        {
            lock (connectionConnectors)
            {
                // The same replacement rule holds as for type descriptors.
                connectionConnectors[(connectionType, connectionSubType ?? string.Empty)] = connector;
            }

            return connector;
        }
    }
}
