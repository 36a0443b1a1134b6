// Stand-in for the maker's Daldevel.Utils library: Base64 extension methods.
namespace Daldevel.Utils.Types;

public static partial class Base64Extensions
{
    public static byte[] DecodeBase64(this string value)
    {
        return Convert.FromBase64String(value);
    }

    public static string EncodeBase64(this byte[] value)
    {
        return Convert.ToBase64String(value);
    }
}
