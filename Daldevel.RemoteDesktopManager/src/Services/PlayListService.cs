/*
 * Manages saved playlists by forwarding to the static PlayListManager. The service has no fields,
 * and its explicit empty constructor sets nothing up.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System.Data.Common;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class PlayListService : IPlayListService
    {
        public PlayListService() {}

        public string ServiceName => "PlayListService";

        /// <summary>
        /// Delete addresses a playlist by name, while edit and save take the playlist object
        /// itself.
        /// </summary>
        public void DeletePlayList(string name)
        {
            PlayListManager.DeletePlayList(name);
        }
        public ConnectionPlayList EditPlayList(ConnectionEngine engine, ConnectionPlayList playList)
        {
            return PlayListManager.EditPlayList(engine, playList);
        }
        public ConnectionPlayList[] GetPlayLists()
        {
            return PlayListManager.GetPlayLists();
        }

        /// <summary>
        /// overwrite defaults to true, so a call that omits it passes true to the manager. The bool
        /// result is the manager's own.
        /// </summary>
        public bool SavePlayList(ConnectionPlayList playList, bool overwrite = true)
        {
            return PlayListManager.SavePlayList(playList, overwrite);
        }
    }
}
