using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Common
{
    /// <summary>
    /// The entry of the private vault a search by name found.
    /// </summary>
    public class PrivateSearchStringResult
    {
        public Connection Connection { get; set; }

        public string GetConnectionID()
        {
            return Connection.ID.ToString();
        }
    }
}
