/*
 * The play list label, one of the UIResources label texts.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static partial class UIResources
    {
        public static string lblPlayList => "Play list";
    }
}
