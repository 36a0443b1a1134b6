// Stand-in for Daldevel.Drawing's ImagePaletteType: the icon palettes an image name is looked up in.
namespace Daldevel.Drawing;

public enum ImagePaletteType
{
    Icons48,
    Icons51
}
