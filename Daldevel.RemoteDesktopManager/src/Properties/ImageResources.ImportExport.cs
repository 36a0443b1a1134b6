/*
 * Gives the named vector image as an Image, loaded at the large size SvgImage defines.
 */
using Daldevel.Drawing;
using Daldevel.Images;

namespace Daldevel.RemoteDesktopManager.Properties
{
    public static partial class ImageResources
    {
        public static Image GetSvgLargeImage(string svgName)
        {
            return SvgImage.Load(svgName, SvgImage.LargeSize);
        }
    }
}
