// Stand-in for Daldevel.Drawing's Image: a blank placeholder of a given size (nothing is drawn).
namespace Daldevel.Drawing;

public class Image
{
    public Image(string name, int width, int height)
    {
        Name = name;
        Width = width;
        Height = height;
    }

    public string Name { get; }

    public int Width { get; }

    public int Height { get; }
}
