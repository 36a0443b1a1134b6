using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Reachability of hosts and URLs, name resolution and wake-on-LAN.
    /// </summary>
    public static class PingManager
    {
        /// <summary>
        /// The first IPv4 address of an interface that is up, other than loopback; the loopback
        /// address when there is none.
        /// </summary>
        public static string LocalIP
        {
            get
            {
                var address = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(networkInterface => networkInterface.GetIPProperties().UnicastAddresses)
                    .Select(unicast => unicast.Address)
                    .FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(ip));

                return (address ?? IPAddress.Loopback).ToString();
            }
        }

        /// <summary>
        /// The host's name as the resolver gives it, or an empty text when it can't be resolved.
        /// </summary>
        public static string GetHostName(string host, bool showErrorMessage)
        {
            try
            {
                return Dns.GetHostEntry(host).HostName;
            }
            catch (Exception ex) when (ex is SocketException || ex is ArgumentException)
            {
                ReportError(ex, showErrorMessage);
                return string.Empty;
            }
        }

        /// <summary>
        /// Asks the parameter's host, or the entry's, by the parameter's method, or the options'
        /// when it names none: an ICMP echo, or a TCP connect to the parameter's port, else the
        /// entry's (its type's default when it sets none). Either must answer within the options'
        /// PingTimeout.
        /// </summary>
        public static bool IsOnline(IsOnlineParameter parameters)
        {
            var engine = parameters.Engine;
            var host = parameters.Host;

            if (string.IsNullOrEmpty(host))
            {
                host = ConnectionTypeManager.GetHostResolved(engine, parameters.Connection);
            }

            if (string.IsNullOrWhiteSpace(host))
            {
                return false;
            }

            var method = parameters.Method ?? OptionManager.Options.PingConnectionMethod;
            var timeout = OptionManager.Options.PingTimeout;

            if (method != PingConnectionMethod.Port)
            {
                return IsPingOnline(host, timeout);
            }

            var port = parameters.Port;

            if (port <= 0)
            {
                port = ConnectionTypeManager.GetHostPort(engine, parameters.Connection);
            }

            return port > 0 && IsTcpOnline(host, port, timeout);
        }

        /// <summary>
        /// The first host of the list that answers, or an empty text when none does.
        /// </summary>
        public static string IsOnlineAlternateHostList(ConnectionEngine engine, Connection connection, IEnumerable<string> alternateHostList, PingConnectionMethod method)
        {
            foreach (var host in alternateHostList ?? Enumerable.Empty<string>())
            {
                if (!string.IsNullOrWhiteSpace(host) && IsOnline(new IsOnlineParameter { Engine = engine, Connection = connection, Host = host, Method = method }))
                {
                    return host;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// True when the URL's server answers a HEAD request, whatever the status, within the
        /// options' PingTimeout. The request goes through the proxy the options name.
        /// </summary>
        public static bool IsUrlOnline(string url)
        {
            try
            {
                using (var client = new HttpClient(ProxyManager.CreateProxyHttpClientHandler()) { Timeout = TimeSpan.FromMilliseconds(OptionManager.Options.PingTimeout) })
                using (client.Send(new HttpRequestMessage(HttpMethod.Head, url)))
                {
                    return true;
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is UriFormatException || ex is InvalidOperationException || ex is ArgumentException)
            {
                LogManager.LogDebug(ex);
                return false;
            }
        }

        /// <summary>
        /// An IPv6 address, or an IPv4 address written with its four parts.
        /// </summary>
        public static bool IsValidIP(string fromIp)
        {
            if (!IPAddress.TryParse(fromIp, out var address))
            {
                return false;
            }

            return address.AddressFamily == AddressFamily.InterNetworkV6 || fromIp.Split('.').Length == 4;
        }

        /// <summary>
        /// The host's address (IPv4 first), or null when the name doesn't resolve.
        /// </summary>
        public static IPAddress ResolveHostIP(string host, bool showErrorMessage)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                return null;
            }

            if (IPAddress.TryParse(host, out var address))
            {
                return address;
            }

            try
            {
                var addresses = Dns.GetHostAddresses(host);
                return addresses.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork) ?? addresses.FirstOrDefault();
            }
            catch (Exception ex) when (ex is SocketException || ex is ArgumentException)
            {
                ReportError(ex, showErrorMessage);
                return null;
            }
        }

        /// <summary>
        /// Sends the magic packet (six 0xFF bytes, then the MAC address sixteen times) for the
        /// entry's MAC address to its wake-on-LAN address and port by UDP. False when the MAC
        /// address can't be read or the packet can't be sent.
        /// </summary>
        public static bool WakeUp(Connection connection)
        {
            var mac = ParseMacAddress(connection?.MacAddress);

            if (mac == null)
            {
                return false;
            }

            var packet = new byte[6 + 16 * mac.Length];
            for (var i = 0; i < 6; i++)
            {
                packet[i] = 0xFF;
            }

            for (var i = 0; i < 16; i++)
            {
                Buffer.BlockCopy(mac, 0, packet, 6 + i * mac.Length, mac.Length);
            }

            try
            {
                using (var client = new UdpClient())
                {
                    client.EnableBroadcast = true;
                    client.Send(packet, packet.Length, connection.WakeOnLanAddress, connection.WakeOnLanPort);
                }

                return true;
            }
            catch (Exception ex) when (ex is SocketException || ex is ArgumentException)
            {
                LogManager.LogSilentError(ex);
                return false;
            }
        }

        private static bool IsPingOnline(string host, int timeout)
        {
            try
            {
                using (var ping = new Ping())
                {
                    return ping.Send(host, timeout).Status == IPStatus.Success;
                }
            }
            catch (Exception ex) when (ex is PingException || ex is PlatformNotSupportedException)
            {
                LogManager.LogDebug(ex);
                return false;
            }
        }

        private static bool IsTcpOnline(string host, int port, int timeout)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    return client.ConnectAsync(host, port).Wait(timeout) && client.Connected;
                }
                catch (Exception ex) when (ex is AggregateException || ex is SocketException || ex is ArgumentException)
                {
                    LogManager.LogDebug(ex);
                    return false;
                }
            }
        }

        private static byte[] ParseMacAddress(string text)
        {
            var hex = (text ?? string.Empty).Replace(":", string.Empty).Replace("-", string.Empty).Replace(".", string.Empty).Trim();

            if (hex.Length != 12 || !hex.All(Uri.IsHexDigit))
            {
                return null;
            }

            return Convert.FromHexString(hex);
        }

        private static void ReportError(Exception ex, bool showErrorMessage)
        {
            LogManager.LogDebug(ex);

            if (showErrorMessage)
            {
                UIService.ShowErrorMessage(ex.Message);
            }
        }
    }
}
