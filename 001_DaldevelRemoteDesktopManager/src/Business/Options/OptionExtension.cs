using System.Collections.Generic;
using System.ComponentModel;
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

        [DefaultValue(HostValue.Host)]
        public HostValue SelectHostByOptionMac { get; set; }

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
