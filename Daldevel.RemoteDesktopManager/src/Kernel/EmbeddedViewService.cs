using System;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// Keeps the embedded view of each open session, by the ID of the entry it shows.
    /// </summary>
    public static class EmbeddedViewService
    {
        private static readonly Dictionary<Guid, EmbeddedView> views = new Dictionary<Guid, EmbeddedView>();

        /// <summary>
        /// The number of sessions shown in embedded views.
        /// </summary>
        public static int ConnectionCount
        {
            get
            {
                lock (views)
                {
                    return views.Count;
                }
            }
        }

        public static EmbeddedView GetEmbeddedView(Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            lock (views)
            {
                return views.GetValueOrDefault(connection.ID);
            }
        }

        /// <summary>
        /// Shows the entry's session, now connected, in an embedded view.
        /// </summary>
        public static EmbeddedView Open(Connection connection, bool isRDP)
        {
            var view = new EmbeddedView { Connection = connection, IsRDP = isRDP, Connected = true };

            lock (views)
            {
                views[connection.ID] = view;
            }

            return view;
        }

        /// <summary>
        /// The session is gone: its view, if it had one, is closed.
        /// </summary>
        public static void Close(Connection connection)
        {
            if (connection == null)
            {
                return;
            }

            lock (views)
            {
                if (views.Remove(connection.ID, out var view))
                {
                    view.Connected = false;
                }
            }
        }
    }
}
