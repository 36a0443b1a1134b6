/*
 * Describes session tools as entry kinds, all under one entry name, with the tool type as the
 * kind.
 */
using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class SessionToolTypeManager
    {
        private const string EntryName = "Session tool";

        /// <summary>
        /// One descriptor for each kind of session tool.
        /// </summary>
        public static EntryKindDescriptor[] Descriptors => Array.ConvertAll(Enum.GetValues<SessionToolType>(), type => Find(null, type, null));

        public static bool IsSupported(ConnectionEngine engine, SessionToolConnection tools)
        {
            return tools != null && Enum.IsDefined(tools.ConnectionType);
        }

        public static EntryKindDescriptor Find(ConnectionEngine engine, SessionToolType connectionType, string connectionSubType)
        {
            // An undefined value, such as a cast integer, gives null; Descriptors calls this with
            // each defined value, so none of its items are null.
            return Enum.IsDefined(connectionType) ? new EntryKindDescriptor(EntryName, connectionType.ToString(), connectionSubType) : null;
        }
    }
}
