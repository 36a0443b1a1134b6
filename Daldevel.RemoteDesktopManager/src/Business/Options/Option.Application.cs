using System.ComponentModel;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The options of the application's start, heartbeat and certificate checks.
    /// </summary>
    public partial class Option
    {
        [DefaultValue(false)]
        public bool AllowMultiInstance { get; set; }

        [DefaultValue(false)]
        public bool AutoGoOfflineOnNetworkChange { get; set; }

        /// <summary>
        /// Ticks (seconds) between two refreshes of the entries' state; 0 turns the refresh off.
        /// </summary>
        [DefaultValue(60)]
        public int AutoRefreshStateInterval { get; set; }

        [DefaultValue(true)]
        public bool CheckForServerCertificateRevocation { get; set; }

        [DefaultValue(false)]
        public bool PromptOnboardingOnStartUp { get; set; }
    }
}
