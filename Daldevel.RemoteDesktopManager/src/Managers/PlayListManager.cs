using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The user's named play lists, kept together in one XML file under the config folder.
    /// </summary>
    public static class PlayListManager
    {
        public static void DeletePlayList(string name)
        {
            var playLists = GetPlayLists().ToList();
            if (playLists.RemoveAll(p => p.Name == name) > 0)
            {
                SerializationManager.SaveObjectToFile(playLists.ToArray(), FileManager.PlayListFileName);
            }
        }

        /// <summary>
        /// Asks the user for the play list's name; the play list is saved under it, in place of its
        /// old name. Returns null when the user cancels.
        /// </summary>
        public static ConnectionPlayList EditPlayList(ConnectionEngine engine, ConnectionPlayList playList)
        {
            var oldName = playList.Name;
            var existingNames = GetPlayLists().Select(p => p.Name).Where(n => n != oldName).ToArray();
            var name = UIManager.ShowTextFieldDialog(engine, UIResources.lblPlayList, oldName, UIResources.lblName, existingNames: existingNames);
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            DeletePlayList(oldName);
            playList.Name = name;
            SavePlayList(playList);
            return playList;
        }

        public static ConnectionPlayList[] GetPlayLists()
        {
            if (!File.Exists(FileManager.PlayListFileName))
            {
                return new ConnectionPlayList[0];
            }

            return SerializationManager.LoadObjectFromFile<ConnectionPlayList[]>(FileManager.PlayListFileName);
        }

        /// <summary>
        /// Returns false, leaving the file as it was, when a play list of that name exists and
        /// overwrite is false.
        /// </summary>
        public static bool SavePlayList(ConnectionPlayList playList, bool overwrite = true)
        {
            var playLists = GetPlayLists().ToList();
            var index = playLists.FindIndex(p => p.Name == playList.Name);
            if (index >= 0 && !overwrite)
            {
                return false;
            }

            if (index >= 0)
            {
                playLists[index] = playList;
            }
            else
            {
                playLists.Add(playList);
            }

            SerializationManager.SaveObjectToFile(playLists.ToArray(), FileManager.PlayListFileName);
            return true;
        }
    }
}
