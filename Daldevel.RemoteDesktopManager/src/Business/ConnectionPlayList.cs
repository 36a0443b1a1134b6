using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A named play list: the IDs of the entries it opens, in order.
    /// </summary>
    public class ConnectionPlayList
    {
        public string Name { get; set; }

        public List<string> ConnectionIDs { get; set; } = new List<string>();
    }
}
