// Stand-in for Daldevel.Utils' string extensions.
namespace Daldevel.Utils;

public static partial class StringExtensions
{
    public static string NullToEmpty(this string value)
    {
        return value ?? string.Empty;
    }
}
