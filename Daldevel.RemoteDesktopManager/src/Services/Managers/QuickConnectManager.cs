/*
 * Validates a quick-connect request, then builds an unsaved Connection for the host and opens it.
 * Failure is reported only through a false result and the parameter's ErrorCode. Check stops at
 * the first problem it finds, in a fixed order. A request with no error code goes on to be built
 * and opened. ErrorCodeToLocalizedMessage turns the code left in the parameter into its message
 * text.
 */
using System;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.StringModules;

namespace Daldevel.RemoteDesktopManager.Services.Managers
{
    /// <summary>
    /// Opens a host without an entry of the data source: a temporary entry of the asked type is
    /// built and opened through the action layer, which records the session with the opened ones.
    /// </summary>
    public static class QuickConnectManager
    {
        /// <summary>
        /// Codes are plain strings kept in QuickConnectParameter.ErrorCode, so any new one needs
        /// its own case below or it gets the Unknown message.
        /// </summary>
        public const string ErrorHostEmpty = "HostEmpty";
        public const string ErrorHostInvalid = "HostInvalid";
        public const string ErrorOpenFailed = "OpenFailed";
        public const string ErrorPortInvalid = "PortInvalid";
        public const string ErrorTypeNotSupported = "TypeNotSupported";

        public static string ErrorCodeToLocalizedMessage(string errorCode)
        {
            switch (errorCode)
            {
                // Null, which Check returns on success, and empty both mean no error.
                case null:
                case "":
                    return string.Empty;
                case ErrorHostEmpty:
                    return QuickConnectMessages.HostEmpty;
                case ErrorHostInvalid:
                    return QuickConnectMessages.HostInvalid;
                case ErrorOpenFailed:
                    return QuickConnectMessages.OpenFailed;
                case ErrorPortInvalid:
                    return QuickConnectMessages.PortInvalid;
                case ErrorTypeNotSupported:
                    return QuickConnectMessages.TypeNotSupported;
                default:
                    return QuickConnectMessages.Unknown;
            }
        }

        /// <summary>
        /// False, with the parameter's ErrorCode set, when the host is empty or malformed, the
        /// port is out of range, the type can't be opened here or the session doesn't open.
        /// </summary>
        public static bool QuickConnect(ConnectionEngine engine, QuickConnectParameter parameter)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            // Assigned on every call, so a code left by an earlier failed attempt with the same
            // parameter is cleared when this one passes.
            parameter.ErrorCode = Check(engine, parameter);

            if (parameter.ErrorCode != null)
            {
                return false;
            }

            // Check tested the trimmed host, so the trimmed value becomes both name and host: "
            // srv01 " becomes "srv01".
            var host = parameter.Host.Trim();
            var connection = new Connection { ConnectionType = parameter.ConnectionType, Name = host };

            ConnectionTypeManager.SetHost(engine, connection, host);

            // Zero keeps the type's default port; Check already rejected negatives, so only 1 to
            // 65535 reach here.
            if (parameter.Port > 0)
            {
                ConnectionTypeManager.SetHostPort(engine, connection, parameter.Port);
            }

            // Domain and password are applied only along with a user name; with an empty user name
            // they are dropped even if filled in.
            if (!string.IsNullOrEmpty(parameter.UserName))
            {
                ConnectionTypeManager.SetHostUserName(engine, connection, parameter.UserName);
                ConnectionTypeManager.SetHostDomain(engine, connection, parameter.Domain);
                ConnectionTypeManager.SetHostPassword(engine, connection, parameter.Password);
            }

            var result = ActionManager.OpenConnection(engine, connection, new OpenConnectionParameter());

            if (result == null || !result.Success)
            {
                parameter.ErrorCode = ErrorOpenFailed;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first failing code, or null. For example, host "my host" gives HostInvalid
        /// before the port is looked at, so a bad port in the same request goes unreported.
        /// </summary>
        private static string Check(ConnectionEngine engine, QuickConnectParameter parameter)
        {
            if (string.IsNullOrWhiteSpace(parameter.Host))
            {
                return ErrorHostEmpty;
            }

            if (Uri.CheckHostName(parameter.Host.Trim()) == UriHostNameType.Unknown)
            {
                return ErrorHostInvalid;
            }

            if (parameter.Port < 0 || parameter.Port > ushort.MaxValue)
            {
                return ErrorPortInvalid;
            }

            if (!ConnectionTypeManager.IsSupported(engine, parameter.ConnectionType, null))
            {
                return ErrorTypeNotSupported;
            }

            return null;
        }
    }
}
