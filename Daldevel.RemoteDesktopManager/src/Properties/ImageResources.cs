using Daldevel.Drawing;

namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// The application's images; on this host each one is a blank placeholder of its size.
    /// </summary>
    public static partial class ImageResources
    {
        private const int LargeImageSize = 32;

        public static Image GetLargeImage(string svgName)
        {
            return new Image(svgName, LargeImageSize, LargeImageSize);
        }
    }
}
