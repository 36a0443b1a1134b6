using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// What PingManager.IsOnline asks: the entry, and what overrides the entry's host, port and
    /// the options' ping method.
    /// </summary>
    public class IsOnlineParameter
    {
        public Connection Connection { get; set; }

        public ConnectionEngine Engine { get; set; }

        /// <summary>
        /// Empty: the entry's host.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Null: the options' ping method.
        /// </summary>
        public PingConnectionMethod? Method { get; set; }

        /// <summary>
        /// Zero: the entry's port, else its type's default.
        /// </summary>
        public int Port { get; set; }
    }
}
