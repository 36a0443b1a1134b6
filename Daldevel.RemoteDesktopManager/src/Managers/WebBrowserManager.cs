namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class WebBrowserManager
    {
        /// <summary>
        /// The browser extension mode of entries that keep the default one: the user's option.
        /// </summary>
        public static WebBrowserExtensionMode GetDefaultWebBrowserExtensionMode(ConnectionEngine engine)
        {
            return OptionManager.Options.DefaultWebBrowserExtensionMode;
        }
    }
}
