namespace Daldevel.RemoteDesktopManager.Core
{
    /// <summary>
    /// The LastPass account chosen in a list, by its ID.
    /// </summary>
    public interface ISelectLastPassResult
    {
        bool Canceled { get; }

        string UuId { get; }
    }
}
