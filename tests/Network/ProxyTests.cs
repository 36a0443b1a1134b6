/*
 * Tests ProxyService against the custom proxy settings in OptionManager.Options. It covers an
 * HttpClient handler that routes through the proxy, a web proxy with credentials and a bypass
 * list, and the fallbacks when no custom proxy is set. Each test edits the shared options and
 * reloads them at its end.
 */
using System.Net;
using System.Net.Sockets;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Xunit;

namespace Daldevel.Tests.Network;

public class ProxyTests
{
    [Fact]
    public async Task HandlerRequestGoesThroughTheCustomProxy()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        try
        {
            OptionManager.Options.UseCustomProxy = true;
            OptionManager.Options.ProxyAddress = "127.0.0.1";
            OptionManager.Options.ProxyPort = ((IPEndPoint)proxy.LocalEndpoint).Port;

            using var client = new HttpClient(new ProxyService().CreateProxyHttpClientHandler());
            // The request is not awaited yet; it stays in flight while the test plays the proxy on
            // the listener.
            var response = client.GetAsync("http://127.0.0.1:9/probe");

            // The ten-second limit makes the test fail instead of hanging if the handler never
            // connects.
            using var accepted = await proxy.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
            var stream = accepted.GetStream();
            var reader = new StreamReader(stream);
            // A proxied HTTP request line carries the absolute URL, which shows the request went
            // to the proxy.
            Assert.Equal("GET http://127.0.0.1:9/probe HTTP/1.1", await reader.ReadLineAsync());
            // Reads the rest of the headers, up to the blank line, before answering.
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
            {
            }

            await stream.WriteAsync("HTTP/1.1 204 No Content\r\nConnection: close\r\n\r\n"u8.ToArray());
            Assert.Equal(HttpStatusCode.NoContent, (await response).StatusCode);
        }
        finally
        {
            proxy.Stop();
            // This runs in finally so the options are restored even when an assertion fails.
            OptionManager.LoadOptions();
        }
    }

    [Fact]
    public void SavedCustomProxyKeepsItsCredentialsAndBypassList()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        OptionManager.Options.UseCustomProxy = true;
        OptionManager.Options.ProxyAddress = "127.0.0.1";
        OptionManager.Options.ProxyPort = 3128;
        OptionManager.Options.ProxyUserName = "proxy-user";
        OptionManager.Options.ProxyPassword = "proxy-secret";
        OptionManager.Options.ProxyBypassList = "*.intranet.test; build.test";
        OptionManager.SaveOptions();
        // The saved option file must not contain the proxy password in plain text.
        Assert.DoesNotContain("proxy-secret", File.ReadAllText(FileManager.OptionFileName));
        // Reloading makes the checks below read the settings as they come back from the file.
        OptionManager.LoadOptions();

        var service = new ProxyService();
        var proxy = service.GetWebProxy();
        Assert.Equal(new Uri("http://127.0.0.1:3128/"), proxy.GetProxy(new Uri("http://site.test/")));
        var credential = proxy.Credentials.GetCredential(new Uri("http://127.0.0.1:3128/"), "Basic");
        Assert.Equal(("proxy-user", "proxy-secret"), (credential.UserName, credential.Password));
        // The *.intranet.test entry matches a subdomain. The build.test entry matches on any
        // scheme and port, but not a longer host that merely starts with it.
        Assert.True(proxy.IsBypassed(new Uri("http://wiki.intranet.test/")));
        Assert.True(proxy.IsBypassed(new Uri("https://build.test:8443/")));
        Assert.False(proxy.IsBypassed(new Uri("http://build.test.example/")));

#pragma warning disable SYSLIB0014
        // WebRequest is obsolete, and the warning is silenced only around this line.
        var request = WebRequest.Create("http://site.test/");
#pragma warning restore SYSLIB0014
        service.ApplyProxy(request);
        Assert.Equal(new Uri("http://127.0.0.1:3128/"), request.Proxy.GetProxy(request.RequestUri));
        OptionManager.LoadOptions();
    }

    [Fact]
    public void WithoutACustomProxyTheSystemOneOrNoneApplies()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        var service = new ProxyService();
        // Without a custom proxy, the system default proxy object is returned and the handler uses
        // a proxy.
        Assert.Same(HttpClient.DefaultProxy, service.GetWebProxy());
        Assert.True(service.CreateProxyHttpClientHandler().UseProxy);

        OptionManager.Options.UseCustomProxy = true;
        // With the custom proxy turned on but no address set, no proxy is returned and the handler
        // turns proxies off.
        Assert.Null(service.GetWebProxy());
        Assert.False(service.CreateProxyHttpClientHandler().UseProxy);
        OptionManager.LoadOptions();
    }
}
