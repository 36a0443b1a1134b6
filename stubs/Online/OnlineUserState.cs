// Stand-in for the online service's account states (see LoopbackOnlineService).
namespace Daldevel.Online.Loopback;

public enum OnlineUserState
{
    Active,
    LockedOut,
    NotApproved
}
