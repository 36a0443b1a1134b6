/*
 * The unit in which a password reset frequency is counted.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum PamResetPasswordFrequencyUnit
    {
        Minutes,
        Hours,
        Days
    }
}
