// Stand-in for Daldevel.Utils' StringUtils.NullToEmpty.
namespace Daldevel.Utils;

public static partial class StringUtils
{
    public static string NullToEmpty(string value)
    {
        return value ?? string.Empty;
    }
}
