using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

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

        /// <summary>
        /// The LastPass trusted-device token of each user, one a user.
        /// </summary>
        public List<LastPassTrustDeviceToken> LastPassTrustDeviceTokens { get; set; } = new List<LastPassTrustDeviceToken>();

        [DefaultValue(HostValue.Host)]
        public HostValue SelectHostByOptionMac { get; set; }

        /// <summary>
        /// Keeps the user's token in place of any held before, and saves the group.
        /// </summary>
        public void AddLastPassTrustDeviceToken(string userName, string token)
        {
            LastPassTrustDeviceTokens.RemoveAll(t => t.UserName == userName);
            LastPassTrustDeviceTokens.Add(new LastPassTrustDeviceToken { UserName = userName, Token = token });
            Managers.OptionManager.SaveOptionExtension();
        }

        /// <summary>
        /// The user's token; null when none is kept.
        /// </summary>
        public string GetLastPassTwoFactorTrustToken(string userName)
        {
            return LastPassTrustDeviceTokens.FirstOrDefault(t => t.UserName == userName)?.Token;
        }

        /// <summary>
        /// The private key files the key agent loads again when it starts.
        /// </summary>
        [XmlIgnore]
        public List<string> KeyAgentLoadedPrivateKeyFiles { get; private set; } = new List<string>();

        /// <summary>
        /// The stored form of KeyAgentLoadedPrivateKeyFiles.
        /// </summary>
        public string[] KeyAgentLoadedPrivateKeyFilesArray
        {
            get => KeyAgentLoadedPrivateKeyFiles.ToArray();
            set => KeyAgentLoadedPrivateKeyFiles = new List<string>(value ?? new string[0]);
        }
    }
}
