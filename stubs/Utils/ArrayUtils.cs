// Stand-in for the maker's Daldevel.Utils library: array helpers.
namespace Daldevel.Utils;

public static partial class ArrayUtils
{
    public static bool IsNullOrEmpty(Array array)
    {
        return array == null || array.Length == 0;
    }
}
