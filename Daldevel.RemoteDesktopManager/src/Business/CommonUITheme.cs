namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The appearance of the application's windows.
    /// </summary>
    public enum CommonUITheme
    {
        System,
        Bright,
        Dark
    }
}
