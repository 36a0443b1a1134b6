using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Says what one kind of entry is and reads and writes its address and credentials. The
    /// defaults describe a plain session opened by an external program on a host; a kind overrides
    /// only what differs. Queries that a kind does not support answer empty, zero or false.
    /// </summary>
    public abstract class ConnectionTypeDescriptor : BaseConnectionTypeDescriptor
    {
        public abstract ConnectionType ConnectionType { get; }

        public virtual string ConnectionSubType => string.Empty;

        public virtual ConnectionCategory ConnectionCategory => ConnectionCategory.RemoteConnection;

        public virtual string DefaultOS => string.Empty;

        /// <summary>
        /// The port a session of this kind uses when the entry sets none; 0 for kinds without one.
        /// </summary>
        public virtual int DefaultPort => 0;

        /// <summary>
        /// The scheme of the kind's URL (rdp://host:port); null when the kind has no URL form.
        /// </summary>
        public virtual string UrlScheme => null;

        public virtual bool HasHost => true;

        /// <summary>
        /// False for the kinds that only run on Windows; SupportService rules those out here.
        /// </summary>
        public virtual bool SupportMacOS => true;

        public virtual bool SupportCredentials => HasHost;

        public virtual bool SupportPrivateKey => false;

        public virtual bool SupportEmbedded => false;

        public virtual bool SupportExternal => true;

        public virtual bool SupportOpen => true;

        public virtual bool SupportConsole => false;

        public virtual bool SupportNoConsole => false;

        public virtual bool SupportLogoff => false;

        public virtual bool SupportNoCredentialLogon => !SupportCredentials;

        public virtual bool SupportPing => HasHost;

        /// <summary>
        /// A network scan looks for hosts that answer on the kind's port.
        /// </summary>
        public virtual bool SupportNetworkScan => DefaultPort > 0;

        public virtual bool SupportFullscreen => SupportEmbedded;

        public virtual bool SupportSessionRecording => SupportEmbedded;

        public virtual bool SupportReconnectEmbedded => false;

        public virtual bool SupportKeepTabOpenedOnDisconnect => SupportEmbedded;

        public virtual bool SupportAfterDisconnectEvent => SupportEmbedded;

        public virtual ConnectionLogCloseMode SupportLogCloseEmbedded => ConnectionLogCloseMode.Disconnect;

        public virtual ConnectionLogCloseMode SupportLogCloseExternal => ConnectionLogCloseMode.None;

        public virtual bool SupportConnectionOverrides => SupportEmbedded;

        public virtual bool SupportBatchEdit => true;

        public virtual bool SupportConnectionString => false;

        public virtual bool SupportCredentialRepository => SupportCredentials;

        public virtual bool SupportHostRepository => HasHost;

        public virtual bool SupportCustomOpen => false;

        public virtual bool SupportNavigateTo => false;

        public virtual bool SupportParentHypervisorHost => false;

        public virtual bool SupportPreConnect => SupportOpen;

        /// <summary>
        /// Matches the kind's type and subtype; the subtype is compared without case, and a
        /// missing one is the empty subtype.
        /// </summary>
        public virtual bool IsOfType(ConnectionType connectionType, string connectionSubType)
        {
            return connectionType == ConnectionType
                && string.Equals(ConnectionSubType ?? string.Empty, connectionSubType ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        public virtual bool SupportEmbeddedInSubMode(int subMode)
        {
            return SupportEmbedded;
        }

        public virtual bool SupportExternalInSubMode(int subMode)
        {
            return SupportExternal;
        }

        public virtual bool SupportForceLogOff(Connection connection)
        {
            return false;
        }

        /// <summary>
        /// A VPN can be opened before any kind that reaches a host, from any VPN application.
        /// </summary>
        public virtual bool SupportLinkableVPN(Connection connection, VPNApplication? application)
        {
            return HasHost && application != VPNApplication.None;
        }

        /// <summary>
        /// A session opened by an external program can be closed by ending that program.
        /// </summary>
        public virtual bool CanCloseWithKillProcess(Connection connection)
        {
            return SupportExternal;
        }

        public virtual BaseConnectionOverride CreateConnectionOverride()
        {
            return new BaseConnectionOverride { ConnectionType = ConnectionType, ConnectionSubType = ConnectionSubType };
        }

        /// <summary>
        /// A kind that opens in its own way needs its URL to do so.
        /// </summary>
        public virtual bool PrepareCustomOpen(Connection connection)
        {
            return !SupportCustomOpen || !string.IsNullOrEmpty(GetUrl(connection));
        }

        public virtual int GetDefaultPort(Connection connection)
        {
            return DefaultPort;
        }

        public virtual string GetHost(Connection connection)
        {
            return HasHost ? connection.Url ?? string.Empty : string.Empty;
        }

        public virtual void SetHost(Connection connection, string host)
        {
            if (HasHost)
            {
                connection.Url = host;
            }
        }

        public virtual int GetHostPort(Connection connection)
        {
            return connection.HostPort > 0 ? connection.HostPort : GetDefaultPort(connection);
        }

        public virtual void SetHostPort(Connection connection, int port)
        {
            if (HasHost)
            {
                connection.HostPort = port;
            }
        }

        /// <summary>
        /// The host and the port in use, the type's default when the entry sets none.
        /// </summary>
        public virtual string GetHostWithPort(Connection connection)
        {
            var host = GetHost(connection);
            var port = GetHostPort(connection);
            return string.IsNullOrEmpty(host) || port <= 0 ? host : $"{host}:{port}";
        }

        /// <summary>
        /// Takes "host" or "host:port"; a host alone clears the port.
        /// </summary>
        public virtual void SetHostWithPort(Connection connection, string host)
        {
            var value = host ?? string.Empty;
            var separator = value.LastIndexOf(':');

            if (separator > 0 && value.IndexOf(':') == separator && int.TryParse(value.Substring(separator + 1), out var port))
            {
                SetHost(connection, value.Substring(0, separator));
                SetHostPort(connection, port);
                return;
            }

            SetHost(connection, value);
            SetHostPort(connection, 0);
        }

        /// <summary>
        /// The host as the user writes it: with the port only when the entry sets one other than
        /// the type's default.
        /// </summary>
        public virtual string GetHostFull(Connection connection)
        {
            var host = GetHost(connection);
            var port = GetHostPort(connection);
            return string.IsNullOrEmpty(host) || port <= 0 || port == GetDefaultPort(connection) ? host : $"{host}:{port}";
        }

        public virtual void SetHostFull(Connection connection, string host)
        {
            SetHostWithPort(connection, host);
        }

        /// <summary>
        /// The full host with the user name in front of it (user@host).
        /// </summary>
        public virtual string GetHostExtended(Connection connection)
        {
            var host = GetHostFull(connection);
            var userName = GetHostUserName(connection);
            return string.IsNullOrEmpty(host) || string.IsNullOrEmpty(userName) ? host : $"{userName}@{host}";
        }

        public virtual string GetHostUrl(Connection connection)
        {
            var host = GetHostWithPort(connection);

            if (string.IsNullOrEmpty(UrlScheme) || string.IsNullOrEmpty(host))
            {
                return host;
            }

            return $"{UrlScheme}://{host}";
        }

        /// <summary>
        /// Takes a URL (its host and its port when it names one) or, failing that, "host:port".
        /// </summary>
        public virtual void SetHostUrl(Connection connection, string url)
        {
            if (!string.IsNullOrEmpty(url) && url.Contains("://") && Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                SetHost(connection, uri.Host);
                SetHostPort(connection, uri.IsDefaultPort ? 0 : uri.Port);
                return;
            }

            SetHostWithPort(connection, url);
        }

        public virtual string GetHostUrlMain(Connection connection)
        {
            return GetHostUrl(connection);
        }

        public virtual string GetUrl(Connection connection)
        {
            return GetHostUrl(connection);
        }

        public virtual string GetParameter(Connection connection)
        {
            return connection.Parameter;
        }

        public virtual string GetHostUserName(Connection connection)
        {
            return SupportCredentials ? connection.UserName ?? string.Empty : string.Empty;
        }

        public virtual void SetHostUserName(Connection connection, string userName)
        {
            if (SupportCredentials)
            {
                connection.UserName = userName;
            }
        }

        public virtual string GetHostDomain(Connection connection)
        {
            return SupportCredentials ? connection.Domain ?? string.Empty : string.Empty;
        }

        public virtual void SetHostDomain(Connection connection, string domain)
        {
            if (SupportCredentials)
            {
                connection.Domain = domain;
            }
        }

        public virtual string GetHostPassword(Connection connection, CredentialResolveMode resolveMode = CredentialResolveMode.Partial)
        {
            return SupportCredentials ? connection.Password ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// False when the kind keeps no credentials.
        /// </summary>
        public virtual bool SetHostPassword(Connection connection, string password)
        {
            if (!SupportCredentials)
            {
                return false;
            }

            connection.Password = password;
            return true;
        }

        public virtual OTPInfo GetHostOTP(Connection connection)
        {
            return SupportCredentials ? connection.OTP : null;
        }

        public virtual void SetHostOTP(Connection connection, OTPInfo otpInfo)
        {
            if (SupportCredentials)
            {
                connection.OTP = otpInfo;
            }
        }

        public virtual DataPrivateKey GetPrivateKey(Connection connection)
        {
            return SupportPrivateKey ? connection.Terminal.PrivateKey : null;
        }

        public virtual void SetPrivateKey(Connection connection, DataPrivateKey privateKey)
        {
            if (SupportPrivateKey)
            {
                connection.Terminal.PrivateKey = privateKey;
            }
        }

        public virtual DataConnectionString GetConnectionString(Connection connection)
        {
            return SupportConnectionString ? connection.ConnectionString : null;
        }

        public virtual void SetConnectionString(Connection connection, DataConnectionString connectionString)
        {
            if (SupportConnectionString)
            {
                connection.ConnectionString = connectionString;
            }
        }
    }
}
