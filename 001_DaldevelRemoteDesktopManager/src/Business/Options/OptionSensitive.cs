using System.ComponentModel;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// Sensitive values kept apart from the other options, saved by
    /// OptionManager.SaveOptionsSensitive.
    /// </summary>
    public class OptionSensitive
    {
        public OptionSensitive()
        {
            Managers.SerializationManager.SetDefaultValues(this);
        }

        [DefaultValue("")]
        public string LocalLicenseToken { get; set; }
    }
}
