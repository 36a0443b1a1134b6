namespace Daldevel.RemoteDesktopManager.Core
{
    /// <summary>
    /// The answer to a passphrase prompt.
    /// </summary>
    public interface ISharePasswordResult
    {
        bool Canceled { get; }

        string Passphrase { get; }
    }
}
