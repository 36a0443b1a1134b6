namespace Daldevel.RemoteDesktopManager.Core
{
    /// <summary>
    /// The answer to a second-factor prompt: the passcode typed in (it may be empty).
    /// </summary>
    public interface IPasscodeResult
    {
        bool Canceled { get; }

        string Result { get; }
    }
}
