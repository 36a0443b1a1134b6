using System.ComponentModel;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The application-password encryption settings, saved by OptionManager.SaveOptionsEncryption
    /// and loaded before the other groups, whose protected values depend on them.
    /// </summary>
    public class OptionEncryption
    {
        public OptionEncryption()
        {
            Managers.SerializationManager.SetDefaultValues(this);
        }

        [DefaultValue(false)]
        public bool ApplicationPasswordEncrypt { get; set; }

        [DefaultValue(null)]
        public string EncryptionInfo { get; set; }
    }
}
