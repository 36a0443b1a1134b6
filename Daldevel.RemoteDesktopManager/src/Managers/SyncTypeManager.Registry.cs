using System;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The registry of synchronizer descriptors, which ConnectionTypeManager reads; the rest of
    /// the class (SyncTypeManager.cs) registers them and runs the synchronizers.
    /// </summary>
    public static partial class SyncTypeManager
    {
        private static readonly List<SyncTypeDescriptor> descriptors = new List<SyncTypeDescriptor>();

        /// <summary>
        /// Unlike Find(Connection), this needs an exact case-insensitive subtype match and returns
        /// a fresh instance bound to the engine, so state from one run does not leak into another.
        /// </summary>
        public static SyncTypeDescriptor Find(ConnectionEngine engine, SyncConnectionType connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            foreach (var descriptor in descriptors)
            {
                if (descriptor.ConnectionType == connectionType && StringUtils.NullToEmpty(descriptor.SubType).Equals(StringUtils.NullToEmpty(connectionSubType), StringComparison.OrdinalIgnoreCase))
                {
                    return descriptor.NewInstance(engine);
                }
            }

            return null;
        }
    }
}
