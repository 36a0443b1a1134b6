namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Auto-open mode: the application was started to open one entry and closes once its work is
    /// done and no session is left.
    /// </summary>
    public static class AutoOpenManager
    {
        public static bool CloseOnDisconnnect { get; set; }
    }
}
