using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// Saves, lists, edits and deletes the user's named play lists.
    /// </summary>
    public interface IPlayListService
    {
        string ServiceName { get; }

        void DeletePlayList(string name);

        ConnectionPlayList EditPlayList(ConnectionEngine engine, ConnectionPlayList playList);

        ConnectionPlayList[] GetPlayLists();

        bool SavePlayList(ConnectionPlayList playList, bool overwrite = true);
    }
}
