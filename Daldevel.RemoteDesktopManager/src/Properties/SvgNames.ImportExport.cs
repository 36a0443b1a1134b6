/*
 * The name of the import vector image, a compile-time constant of SvgNames.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static partial class SvgNames
    {
        public const string Import = "Import";
    }
}
