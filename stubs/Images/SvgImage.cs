// Stand-in for Daldevel.Images, the maker's vector image library: an image by its name is a blank placeholder of the size asked.
using Daldevel.Drawing;

namespace Daldevel.Images;

public static class SvgImage
{
    public const int LargeSize = 32;

    public static Image Load(string svgName, int size)
    {
        return new Image(svgName, size, size);
    }
}
