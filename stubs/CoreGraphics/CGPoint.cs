// Stand-in for macOS CoreGraphics' CGPoint: a point in view coordinates.
namespace CoreGraphics;

public struct CGPoint
{
    public CGPoint(double x, double y)
    {
        X = x;
        Y = y;
    }

    public double X { get; set; }

    public double Y { get; set; }
}
