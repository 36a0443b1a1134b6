/*
 * States of a temporary access request; Pending is the default value.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum AccessRequestStatus
    {
        Pending,
        Approved,
        Denied,
        Canceled
    }
}
