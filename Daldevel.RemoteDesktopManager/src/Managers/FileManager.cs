using System;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Paths of the application's files. They live in the user's config folder
    /// (ApplicationData, which follows XDG_CONFIG_HOME) and are worked out on each call.
    /// </summary>
    public static class FileManager
    {
        public static string ApplicationDataDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Daldevel.RemoteDesktopManager");

        public static string OptionFileName => Path.Combine(ApplicationDataDirectory, "Options.xml");

        public static string BackupOptionFileName => OptionFileName + ".bak";

        /// <summary>
        /// Options put in place beside the user's own, for example by an administrator.
        /// </summary>
        public static string DefaultOptionFileName => Path.Combine(ApplicationDataDirectory, "Options.default.xml");

        public static string OptionExtensionFileName => Path.Combine(ApplicationDataDirectory, "OptionExtension.xml");

        public static string OptionEncryptionFileName => Path.Combine(ApplicationDataDirectory, "OptionEncryption.xml");

        public static string OptionSensitiveFileName => Path.Combine(ApplicationDataDirectory, "OptionSensitive.xml");

        /// <summary>
        /// The folder of the program's executable.
        /// </summary>
        public static string ApplicationDirectory => AppContext.BaseDirectory;

        /// <summary>
        /// The program's own temporary folder, emptied when it stops.
        /// </summary>
        public static string TempDirectory => Path.Combine(Path.GetTempPath(), "Daldevel.RemoteDesktopManager");

        /// <summary>
        /// The server certificates the user chose to trust always, one hash a line.
        /// </summary>
        public static string CurrentSSLCertificateKnownHostFileName => Path.Combine(ApplicationDataDirectory, "SslCertificateKnownHosts.txt");

        /// <summary>
        /// The user's named play lists.
        /// </summary>
        public static string PlayListFileName => Path.Combine(ApplicationDataDirectory, "PlayLists.xml");

        public static bool IsRDMFile(string fileName) => HasExtension(fileName, ".rdm");

        public static bool IsRDPConfigurationFile(string fileName) => HasExtension(fileName, ".rdp");

        public static bool IsVNCConfigurationFile(string fileName) => HasExtension(fileName, ".vnc");

        private static bool HasExtension(string fileName, string extension) => string.Equals(Path.GetExtension(fileName), extension, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The user's folders of favorite entries.
        /// </summary>
        public static string FavoriteFileName => Path.Combine(ApplicationDataDirectory, "Favorites.xml");
    }
}
