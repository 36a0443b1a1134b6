using System;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business.Connectors.Results
{
    /// <summary>
    /// One opened session: the entry, the type it was opened as, and the result of its opening.
    /// Whoever shows the session listens to Focused and Closing; whoever opened it hands the
    /// closed session to its connector on Closed, and OpenedConnectionManager drops it then.
    /// </summary>
    public class ConnectionWatcher
    {
        public ConnectionWatcher(ConnectionEngine engine, ConnectionResult connectionResult)
        {
            Engine = engine;
            ConnectionResult = connectionResult;
            Connection = connectionResult.Connection;
            ConnectionType = connectionResult.Connection.ConnectionType;
            OpenedDate = DateTime.Now;
        }

        public event EventHandler Closed;

        public event EventHandler Closing;

        public event EventHandler Focused;

        /// <summary>
        /// The entry as last known; OpenedConnectionManager.UpdateConnectionInfo replaces it when
        /// the entry is saved.
        /// </summary>
        public Connection Connection { get; set; }

        public ConnectionResult ConnectionResult { get; }

        public ConnectionType ConnectionType { get; }

        public ConnectionEngine Engine { get; }

        /// <summary>
        /// The group (window or tab group) the session was last focused in.
        /// </summary>
        public string GroupName { get; private set; }

        public bool IsClosed { get; private set; }

        public DateTime OpenedDate { get; }

        /// <summary>
        /// Ends the session once: Closing lets its view go, then Closed is raised.
        /// </summary>
        public void Close()
        {
            if (IsClosed)
            {
                return;
            }

            IsClosed = true;
            Closing?.Invoke(this, EventArgs.Empty);
            Closed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Brings the session forward, in the given group when one is named. False once closed.
        /// </summary>
        public bool Focus(string groupName)
        {
            if (IsClosed)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(groupName))
            {
                GroupName = groupName;
            }

            Focused?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}
