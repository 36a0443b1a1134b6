using PasswordManagerAccess.Duo;

namespace Daldevel.RemoteDesktopManager.Core
{
    public class Duo2FAResult : IDuo2FAResult
    {
        public Duo2FAResult(DuoDevice duoDevice, DuoFactor duoFactor)
        {
            DuoDevice = duoDevice;
            DuoFactor = duoFactor;
        }

        /// <summary>
        /// A prompt without a device chosen was canceled.
        /// </summary>
        public bool Canceled => DuoDevice == null;

        public DuoDevice DuoDevice { get; }

        public DuoFactor DuoFactor { get; }
    }
}
