/*
 * Tests the reachability checks of PingService against local listeners. These cover a TCP port
 * check, a walk through alternate hosts, an HTTP probe, name and address resolution, IP text
 * validation and a Wake-on-LAN packet. The test that changes OptionManager.Options reloads them
 * afterwards so the change does not carry into other tests.
 */
using System.Net;
using System.Net.Sockets;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Xunit;
using static Daldevel.Tests.Entries.EntryData;

namespace Daldevel.Tests.Network;

public class PingTests
{
    // Longer than a host name may be: the resolver refuses it without asking anyone.
    private static readonly string UnresolvableHost = new string('a', 300);

    /// <summary>
    /// Builds a RemoteDesktop entry for the loopback address on the given port.
    /// </summary>
    private static Connection Server(int port)
    {
        return Entry(ConnectionType.RemoteDesktop, "127.0.0.1", port);
    }

    [Fact]
    public void ListeningPortReadsOnlineAndClosedOneOffline()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        // The method is set globally here, so the first check relies on the option while the
        // second one names the method itself.
        OptionManager.Options.PingConnectionMethod = PingConnectionMethod.Port;
        // Port 0 asks the system for a free port, which is read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var entry = Server(((IPEndPoint)listener.LocalEndpoint).Port);
        var service = new PingService();

        Assert.True(service.IsOnline(new IsOnlineParameter { Engine = Engine(), Connection = entry }));
        listener.Stop();
        // With the listener stopped, the connection is refused and the entry reads as offline.
        Assert.False(service.IsOnline(new IsOnlineParameter { Engine = Engine(), Connection = entry, Method = PingConnectionMethod.Port }));
        OptionManager.LoadOptions();
    }

    [Fact]
    public void AlternateHostListGivesTheFirstHostThatAnswersOrNone()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var entry = Server(((IPEndPoint)listener.LocalEndpoint).Port);
        var hosts = new[] { UnresolvableHost, "127.0.0.1" };
        var service = new PingService();

        // The over-long first host fails to resolve and is skipped, so the second one is returned.
        Assert.Equal("127.0.0.1", service.IsOnlineAlternateHostList(Engine(), entry, hosts, PingConnectionMethod.Port));
        listener.Stop();
        // When no host answers, the result is an empty string rather than null.
        Assert.Equal(string.Empty, service.IsOnlineAlternateHostList(Engine(), entry, hosts, PingConnectionMethod.Port));
    }

    [Fact]
    public void UrlOnlineWhenItsServerAnswers()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)server.LocalEndpoint).Port}/status";
        // This is a one-shot HTTP server: it reads request lines up to the blank line that ends
        // the headers, then answers 404.
        var answer = Task.Run(async () =>
        {
            using var accepted = await server.AcceptTcpClientAsync();
            var reader = new StreamReader(accepted.GetStream());
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
            {
            }

            await accepted.GetStream().WriteAsync("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8.ToArray());
        });
        var service = new PingService();

        // A 404 still counts as online, so any HTTP answer is enough.
        Assert.True(service.IsUrlOnline(url));
        answer.Wait(TimeSpan.FromSeconds(5));
        server.Stop();
        // With the listener stopped, the same URL reads as offline.
        Assert.False(service.IsUrlOnline(url));
        // Text that is not a URL gives false instead of throwing.
        Assert.False(service.IsUrlOnline("not a url"));
    }

    [Fact]
    public void NamesAndAddressesResolveOnThisMachineOrGiveEmptyText()
    {
        using var folder = new ConfigFolder();
        var service = new PingService();

        Assert.Equal("127.0.0.1", service.ResolveHostIP("localhost"));
        Assert.Equal(string.Empty, service.ResolveHostIP(UnresolvableHost));
        // Any non-empty reverse lookup passes, because the name found for the loopback address
        // varies between machines.
        Assert.NotEqual(string.Empty, service.GetHostName("127.0.0.1", false));
        Assert.Equal(string.Empty, service.GetHostName(UnresolvableHost, false));
        Assert.True(service.IsValidIP(service.LocalIP));
    }

    /// <summary>
    /// IPv4 text and IPv6 link-local text are accepted, while a two-part address and an octet above
    /// 255 are rejected.
    /// </summary>
    [Theory]
    [InlineData("127.0.0.1", true)]
    [InlineData("fe80::1", true)]
    [InlineData("10.1", false)]
    [InlineData("300.1.1.1", false)]
    public void IsValidIP(string text, bool valid)
    {
        Assert.Equal(valid, new PingService().IsValidIP(text));
    }

    [Fact]
    public void WakeUpSendsTheMagicPacketToTheEntrysWakeOnLanAddress()
    {
        using var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        // A five-second receive timeout makes the test fail rather than hang if no packet arrives.
        listener.Client.ReceiveTimeout = 5000;
        var entry = Server(3389);
        entry.MacAddress = "00:11:22:aa:bb:cc";
        entry.WakeOnLanAddress = "127.0.0.1";
        // The packet goes to the listener's ephemeral port instead of a standard Wake-on-LAN port.
        entry.WakeOnLanPort = ((IPEndPoint)listener.Client.LocalEndPoint).Port;
        var service = new PingService();

        Assert.True(service.WakeUp(entry));
        var remote = new IPEndPoint(IPAddress.Any, 0);
        var packet = listener.Receive(ref remote);
        var mac = new byte[] { 0x00, 0x11, 0x22, 0xAA, 0xBB, 0xCC };
        // A magic packet is six 0xFF bytes followed by the six-byte MAC repeated sixteen times, so
        // 6 + 96 = 102 bytes.
        Assert.Equal(Enumerable.Repeat((byte)0xFF, 6).Concat(Enumerable.Repeat(mac, 16).SelectMany(bytes => bytes)), packet);

        // A MAC with only five octets is rejected, and WakeUp returns false.
        entry.MacAddress = "00:11:22:aa:bb";
        Assert.False(service.WakeUp(entry));
    }
}
