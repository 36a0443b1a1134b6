// Stand-in for Daldevel.Utils' SecureString extensions.
using System.Security;

namespace Daldevel.Utils;

public static class SecureStringExtensions
{
    public static string FromSecureString(this SecureString value)
    {
        return StringUtils.FromSecureString(value);
    }
}
