/*
 * Holds the kind, subtype and target of a session tool entry.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class SessionToolConnection
    {
        public SessionToolType ConnectionType { get; set; }

        public string ConnectionSubType { get; set; }

        public string Target { get; set; }
    }
}
