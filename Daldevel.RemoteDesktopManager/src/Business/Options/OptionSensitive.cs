using System.Collections.Generic;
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

        /// <summary>
        /// The PM Pro API tokens kept on this computer, for every data source.
        /// </summary>
        public List<PMProToken> PMProTokens { get; set; } = new List<PMProToken>();
    }
}
