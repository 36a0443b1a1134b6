/*
 * Supplies proxy settings for outgoing web traffic by forwarding to the static ProxyManager. It
 * covers both WebRequest objects and HttpClient, the latter through a prepared HttpClientHandler.
 */
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.StringModules;
using System.Net;
using System.Net.Http;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ProxyService : IProxyService
    {
        public string ServiceName => "ProxyService";

        /// <summary>
        /// Returns nothing, so any proxy setting reaches the caller only through the request object
        /// passed in.
        /// </summary>
        public void ApplyProxy(WebRequest request)
        {
            ProxyManager.ApplyProxy(request);
        }

        /// <summary>
        /// Three getters return the general, custom and default proxies as separate IWebProxy
        /// values, each taken from the manager on every call.
        /// </summary>
        public IWebProxy GetWebProxy()
        {
            return ProxyManager.GetWebProxy();
        }

        public IWebProxy GetCustomWebProxy()
        {
            return ProxyManager.GetCustomWebProxy();
        }

        public IWebProxy GetDefaultWebProxy()
        {
            return ProxyManager.GetDefaultWebProxy();
        }

        public HttpClientHandler CreateProxyHttpClientHandler()
        {
            return ProxyManager.CreateProxyHttpClientHandler();
        }
    }
}
