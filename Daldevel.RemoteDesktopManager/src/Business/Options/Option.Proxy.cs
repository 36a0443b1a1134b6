using System.ComponentModel;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The custom web proxy (ProxyManager): its address, port, credentials and bypass list. The
    /// password is kept obfuscated in ProxySafePassword.
    /// </summary>
    public partial class Option
    {
        [DefaultValue("")]
        public string ProxyAddress { get; set; }

        /// <summary>
        /// Hosts reached without the proxy, separated by semicolons; * stands for any text.
        /// </summary>
        [DefaultValue("")]
        public string ProxyBypassList { get; set; }

        [XmlIgnore]
        public string ProxyPassword
        {
            get => string.IsNullOrEmpty(ProxySafePassword) ? string.Empty : UnsafeEncryptionManager.Deobfuscate(ProxySafePassword, Key());
            set => ProxySafePassword = string.IsNullOrEmpty(value) ? string.Empty : UnsafeEncryptionManager.Obfuscate(value, Key());
        }

        /// <summary>
        /// 0: the address's own port, else 80.
        /// </summary>
        [DefaultValue(0)]
        public int ProxyPort { get; set; }

        [DefaultValue("")]
        public string ProxySafePassword { get; set; }

        [DefaultValue("")]
        public string ProxyUserName { get; set; }

        [DefaultValue(false)]
        public bool UseCustomProxy { get; set; }
    }
}
