/*
 * Describes the VNC kind with default port 5900, the vnc scheme, embedded sessions with reconnect,
 * and logon without credentials. IsOfType widens matching so that one descriptor answers for every
 * subtype in its list.
 */
using System;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class VNCConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        /// <summary>
        /// The VNC clients an entry can name as its subtype; one kind serves them all.
        /// </summary>
        private static readonly string[] subTypes = { string.Empty, "UltraVNC", "TightVNC", "RealVNC" };

        public override ConnectionType ConnectionType => ConnectionType.VNC;

        public override string Name => "VNC";

        public override int DefaultPort => 5900;

        public override string UrlScheme => "vnc";

        public override bool SupportEmbedded => true;

        public override bool SupportReconnectEmbedded => true;

        public override bool SupportNoCredentialLogon => true;

        public override bool IsOfType(ConnectionType connectionType, string connectionSubType)
        {
            // A null subtype counts as empty and case is ignored, so (VNC, "tightvnc") and (VNC,
            // null) match, while (VNC, "x") or any other type does not.
            return connectionType == ConnectionType && subTypes.Contains(connectionSubType ?? string.Empty, StringComparer.OrdinalIgnoreCase);
        }
    }
}
