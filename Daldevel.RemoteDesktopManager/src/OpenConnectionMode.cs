/*
 * The ways an entry can be opened; Undefined comes first, so it is the enum's default value of
 * zero.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum OpenConnectionMode
    {
        Undefined,
        Default,
        Embedded,
        External,
        Tab,
        Window,
        Edit,
        Clone,
        Synchronize
    }
}
