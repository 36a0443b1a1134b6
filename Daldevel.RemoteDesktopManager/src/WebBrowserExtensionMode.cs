/*
 * Three modes for the browser extension: default, disabled, internal browser.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum WebBrowserExtensionMode
    {
        Default,
        Disabled,
        InternalBrowser
    }
}
