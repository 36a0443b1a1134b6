/*
 * The two digit counts a one-time password code can have.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum OTPCodeSize
    {
        Six,
        Eight
    }
}
