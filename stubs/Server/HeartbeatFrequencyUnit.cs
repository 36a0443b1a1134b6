// Stand-in for the maker's server library (Daldevel.Server): the unit of a PAM heartbeat interval.
namespace Daldevel.Server.Managers.Pam.Enums;

public enum HeartbeatFrequencyUnit
{
    Minutes,
    Hours,
    Days
}
