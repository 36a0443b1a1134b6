using System.IO;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The user's folders of favorite entries, kept in a file under the config folder.
    /// </summary>
    public static class FavoriteManager
    {
        public static FavoriteFolder[] Folders => File.Exists(FileManager.FavoriteFileName) ? SerializationManager.LoadObjectFromFile<FavoriteFolder[]>(FileManager.FavoriteFileName) : new FavoriteFolder[0];
    }
}
