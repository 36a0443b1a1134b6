using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The web proxy the application's requests go through: the custom one from the options, or
    /// the system's.
    /// </summary>
    public static class ProxyManager
    {
        public static void ApplyProxy(WebRequest request)
        {
            request.Proxy = GetWebProxy();
        }

        /// <summary>
        /// A handler whose requests go through GetWebProxy, or straight out when it gives none; the
        /// server's certificate is checked by ApplicationManager.ValidateServerCertificate.
        /// </summary>
        public static HttpClientHandler CreateProxyHttpClientHandler()
        {
            var proxy = GetWebProxy();
            return new HttpClientHandler { Proxy = proxy, UseProxy = proxy != null, ServerCertificateCustomValidationCallback = ApplicationManager.ValidateServerCertificate };
        }

        /// <summary>
        /// The proxy the options describe (address, port, credentials, bypass list), or null when
        /// they name no address. Bypass entries are host patterns where * stands for any text.
        /// </summary>
        public static IWebProxy GetCustomWebProxy()
        {
            var options = OptionManager.Options;

            if (string.IsNullOrWhiteSpace(options.ProxyAddress))
            {
                return null;
            }

            var address = new UriBuilder(options.ProxyAddress.Contains("://") ? options.ProxyAddress : "http://" + options.ProxyAddress.Trim());

            if (options.ProxyPort > 0)
            {
                address.Port = options.ProxyPort;
            }

            var proxy = new WebProxy(address.Uri)
            {
                BypassList = (options.ProxyBypassList ?? string.Empty)
                    .Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                    .Select(pattern => @"^\w+://" + Regex.Escape(pattern).Replace(@"\*", ".*") + @"(:\d+)?$")
                    .ToArray()
            };

            if (!string.IsNullOrEmpty(options.ProxyUserName))
            {
                proxy.Credentials = new NetworkCredential(options.ProxyUserName, options.ProxyPassword);
            }

            return proxy;
        }

        /// <summary>
        /// The system's proxy (environment settings), with the user's default credentials.
        /// </summary>
        public static IWebProxy GetDefaultWebProxy()
        {
            var proxy = HttpClient.DefaultProxy;
            proxy.Credentials = CredentialCache.DefaultCredentials;
            return proxy;
        }

        /// <summary>
        /// The custom proxy when the options turn it on, otherwise the system's.
        /// </summary>
        public static IWebProxy GetWebProxy()
        {
            return OptionManager.Options.UseCustomProxy ? GetCustomWebProxy() : GetDefaultWebProxy();
        }
    }
}
