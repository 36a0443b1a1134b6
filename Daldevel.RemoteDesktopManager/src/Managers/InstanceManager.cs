using System;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Keeps a second instance of the program from running for the same user: the first instance
    /// holds an exclusive lock on a file named after the instance in the user's config folder,
    /// until it ends.
    /// </summary>
    public static class InstanceManager
    {
        private static FileStream instanceLock;

        public static string InstanceName { get; set; }

        public static bool OneInstance { get; set; }

        public static string LockFileName => Path.Combine(FileManager.ApplicationDataDirectory, InstanceName + ".instance");

        /// <summary>
        /// True when this is the only instance (always when OneInstance is off); false when
        /// another one holds the lock.
        /// </summary>
        public static bool CheckInstance()
        {
            if (!OneInstance)
            {
                return true;
            }

            string lockFileName = LockFileName;
            if (instanceLock != null && instanceLock.Name == lockFileName)
            {
                return true;
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(lockFileName));
                instanceLock = new FileStream(lockFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
