using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What callers outside the business layer see of an engine: its data source.
    /// </summary>
    public interface IConnectionEngine
    {
        BaseConnectionDataSource DataSource { get; }
    }
}
