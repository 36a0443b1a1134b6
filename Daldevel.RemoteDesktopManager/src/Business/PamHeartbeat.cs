using Daldevel.Server.Managers.Pam.Enums;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// When PAM checks that an account's password still works.
    /// </summary>
    public class PamHeartbeat
    {
        public HeartbeatScheduleMode ScheduleMode { get; set; }

        public HeartbeatFrequencyUnit ScheduleFrequencyUnit { get; set; }

        public int ScheduleFrequency { get; set; }
    }
}
