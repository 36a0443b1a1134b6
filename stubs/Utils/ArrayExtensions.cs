// Stand-in for the maker's Daldevel.Utils library: array extensions.
namespace Daldevel.Utils;

public static class ArrayExtensions
{
    public static T[] ToSingleArray<T>(this T value)
    {
        return new[] { value };
    }
}
