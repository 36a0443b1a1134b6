// Stand-in for the maker's Daldevel.Utils library: string helpers (secure strings).
using System.Runtime.InteropServices;
using System.Security;

namespace Daldevel.Utils;

public static partial class StringUtils
{
    public static SecureString ToSecureString(string value)
    {
        var secure = new SecureString();
        foreach (char c in value ?? string.Empty)
        {
            secure.AppendChar(c);
        }

        secure.MakeReadOnly();
        return secure;
    }

    public static string FromSecureString(SecureString value)
    {
        if (value == null)
        {
            return null;
        }

        IntPtr pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
        try
        {
            return Marshal.PtrToStringUni(pointer, value.Length);
        }
        finally
        {
            Marshal.ZeroFreeGlobalAllocUnicode(pointer);
        }
    }
}
