using System.Text;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;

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

        /// <summary>
        /// While locked, asks for the application password: a wrong one is refused and asked
        /// again, a cancel leaves the application locked. The right one opens the master key kept
        /// in EncryptionInfo, unlocks, and reads the options again so their secrets come back.
        /// </summary>
        public static void Unlock()
        {
            while (LockManager.IsLocked)
            {
                string password = UIService.ShowLoginPassword(MsgResources.EnterTheApplicationPassword, null);
                if (string.IsNullOrEmpty(password))
                {
                    return;
                }

                try
                {
                    UnsafeAdvancedEncryptionManager.Masterkey = Encoding.UTF8.GetBytes(Managed.DecryptWithPasswordAsUtf8String(OptionManager.Options.EncryptionInfo, password, 10000));
                }
                catch (DaldevelCryptoException ex)
                {
                    LogManager.LogDebug(ex);
                    UIService.ShowValidationMessage(MsgResources.TheEnteredPasswordIsInvalid);
                    continue;
                }

                OptionManager.Options.ApplicationPassword = StringUtils.ToSecureString(password);
                LockManager.IsLocked = false;
                OptionManager.LoadOptions();
            }
        }
    }
}
