using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// Keeps the application locked while its application password is needed.
    /// </summary>
    public static class LockService
    {
        /// <summary>
        /// Locks the application at start when its options are protected by an application
        /// password that hasn't been entered yet.
        /// </summary>
        public static void EnsureLockedIfNeeded()
        {
            if (OptionManager.Options.ApplicationPasswordEncrypt && OptionManager.Options.ApplicationPassword == null)
            {
                LockManager.IsLocked = true;
            }
        }
    }
}
