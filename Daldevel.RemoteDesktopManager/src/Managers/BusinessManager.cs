using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The business layer's services, for the libraries that use them.
    /// </summary>
    public static class BusinessManager
    {
        public static LogService LogService { get; } = new LogService();
    }
}
