namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The PAM part of a PAM secret entry: the kind of account it holds.
    /// </summary>
    public class PamConnection
    {
        public string CredentialType { get; set; }

        public PamHeartbeat Heartbeat { get; set; } = new PamHeartbeat();

        public PamResetPasswordFrequencyUnit ScheduleFrequencyUnit { get; set; }

        public int ScheduleFrequency { get; set; }
    }
}
