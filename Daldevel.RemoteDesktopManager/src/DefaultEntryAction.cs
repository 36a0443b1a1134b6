/*
 * Lists eight actions, Embedded first; Embedded, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum DefaultEntryAction
    {
        Embedded,
        Execute,
        Tab,
        Window,
        Control,
        Properties,
        Preview,
        Copy
    }
}
