/*
 * Three outcomes of a temporary access request: success, failure, error.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum TemporaryAccessResult
    {
        Success,
        Failure,
        Error
    }
}
