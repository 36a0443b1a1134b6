// Stand-in for the maker's cryptography library (Daldevel.Cryptography): base64 and base64url text encodings.
namespace Daldevel.Cryptography;

public static class Utils
{
    public static byte[] DecodeFromBase64(string text)
    {
        return Convert.FromBase64String(text);
    }

    public static byte[] DecodeFromBase64Url(string text)
    {
        string base64 = text.Replace('-', '+').Replace('_', '/');
        return Convert.FromBase64String(base64 + new string('=', (4 - base64.Length % 4) % 4));
    }

    public static string EncodeToBase64Url(byte[] data)
    {
        return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    public static string EncodeToBase64String(byte[] data)
    {
        return Convert.ToBase64String(data);
    }
}
