// Stand-in for Daldevel.Drawing's ISvgNameAndImagePaletteType: an item drawn from a named vector image of a palette.
namespace Daldevel.Drawing;

public interface ISvgNameAndImagePaletteType
{
    string SvgName { get; }

    ImagePaletteType ImagePaletteType { get; }
}
