// Stand-in for the maker's server library (Daldevel.Server): how a PAM account's heartbeat is scheduled.
namespace Daldevel.Server.Managers.Pam.Enums;

public enum HeartbeatScheduleMode
{
    Manual,
    Interval
}
