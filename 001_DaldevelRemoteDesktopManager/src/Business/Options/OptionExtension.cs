using System.ComponentModel;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// Options kept in a group of their own, saved by OptionManager.SaveOptionExtension.
    /// </summary>
    public class OptionExtension
    {
        public OptionExtension()
        {
            Managers.SerializationManager.SetDefaultValues(this);
        }

        [DefaultValue("")]
        public string HttpBrowserLinkerApplicationKey { get; set; }

        [DefaultValue(HostValue.Host)]
        public HostValue SelectHostByOptionMac { get; set; }
    }
}
