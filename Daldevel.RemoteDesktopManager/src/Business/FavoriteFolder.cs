using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A folder of the user's favorite entries, by their IDs.
    /// </summary>
    public class FavoriteFolder
    {
        public string Name { get; set; }

        public List<string> IDs { get; set; } = new List<string>();
    }
}
