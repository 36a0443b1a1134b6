using System.ComponentModel;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The synchronizers: what opening one does, whether they run at all, and the forced
    /// automatic pass every SynchronizerAutomaticRefreshTimer minutes.
    /// </summary>
    public partial class Option
    {
        [DefaultValue(DefaultEntryAction.Control)]
        public DefaultEntryAction DefaultSynchronizerAction { get; set; }

        [DefaultValue(true)]
        public bool SynchronizerEnableExecution { get; set; }

        [DefaultValue(false)]
        public bool SynchronizerForceAutomaticRefresh { get; set; }

        [DefaultValue(60)]
        public int SynchronizerAutomaticRefreshTimer { get; set; }
    }
}
