using PasswordManagerAccess.Duo;

namespace Daldevel.RemoteDesktopManager.Core
{
    /// <summary>
    /// The Duo device and factor chosen.
    /// </summary>
    public interface IDuo2FAResult
    {
        bool Canceled { get; }

        DuoDevice DuoDevice { get; }

        DuoFactor DuoFactor { get; }
    }
}
