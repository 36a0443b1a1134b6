/*
 * Describes the Remote Desktop (RDP) type: Windows as the default OS, port 3389, the rdp URL
 * scheme, and support for embedded use, console and no-console sessions, logoff, embedded
 * reconnect and logon without credentials. It also lists the two macOS application paths where an
 * external RDP client may be installed.
 */
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class RDPConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.RemoteDesktop;

        public override string Name => "Remote Desktop (RDP)";

        public override string DefaultOS => "Windows";

        public override int DefaultPort => 3389;

        public override string UrlScheme => "rdp";

        public override bool SupportEmbedded => true;

        public override bool SupportConsole => true;

        public override bool SupportNoConsole => true;

        public override bool SupportLogoff => true;

        public override bool SupportReconnectEmbedded => true;

        public override bool SupportNoCredentialLogon => true;

        /// <summary>
        /// For embedded sessions this reports LogOff as the close mode, matching the SupportLogoff
        /// flag above.
        /// </summary>
        public override ConnectionLogCloseMode SupportLogCloseEmbedded => ConnectionLogCloseMode.LogOff;

        /// <summary>
        /// Where the external RDP clients of the host are installed.
        /// </summary>
        public List<InstallationPathInfo> InstallationPathInfoList { get; } = new List<InstallationPathInfo>
        {
            new InstallationPathInfo { Name = "RDP client", Path = "/Applications/Windows App.app" },
            new InstallationPathInfo { Name = "RDP client", Path = "/Applications/Microsoft Remote Desktop.app" }
        };

        /// <summary>
        /// Ignores the connection argument, so every RDP connection reports that it can be forcibly
        /// logged off.
        /// </summary>
        public override bool SupportForceLogOff(Connection connection)
        {
            return true;
        }
    }
}
