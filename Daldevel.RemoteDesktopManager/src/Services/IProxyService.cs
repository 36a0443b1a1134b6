/*
 * Declares proxy handling for web calls: applying it to a WebRequest, returning the custom,
 * default or chosen IWebProxy, and building an HttpClientHandler.
 */
using System.Net;
using System.Net.Http;

namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IProxyService
    {
        string ServiceName { get; }
        void ApplyProxy(WebRequest request);
        IWebProxy GetWebProxy();
        IWebProxy GetCustomWebProxy();
        IWebProxy GetDefaultWebProxy();
        HttpClientHandler CreateProxyHttpClientHandler();
    }
}
