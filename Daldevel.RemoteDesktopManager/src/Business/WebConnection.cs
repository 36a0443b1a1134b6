namespace Daldevel.RemoteDesktopManager.Business
{
    public class WebConnection
    {
        /// <summary>
        /// The legacy switch: when set, the internal browser's extension is used whatever mode is
        /// stored.
        /// </summary>
        public bool EnableWebBrowserExtension { get; set; }

        public WebBrowserExtensionMode WebBrowserExtensionMode { get; set; }
    }
}
