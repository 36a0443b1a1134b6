/*
 * The hash functions a one-time password code can be computed with.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum OTPHashAlgorithm
    {
        SHA1,
        SHA256,
        SHA512
    }
}
