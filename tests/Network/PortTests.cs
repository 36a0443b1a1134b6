/*
 * Tests PortService on two things: whether a port has a listener, and how RandomPort picks a port.
 * RandomPort chooses within an inclusive range after removing custom exclusions, well-known and
 * registered ports, ports in use when asked, and ports of opened sessions. It returns -1 when
 * nothing is left.
 */
using System.Net;
using System.Net.Sockets;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Services;
using Xunit;
using static Daldevel.Tests.Entries.EntryData;

namespace Daldevel.Tests.Network;

public class PortTests
{
    [Fact]
    public void PortInUseWhileSomethingListensOnIt()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var service = new PortService();

        Assert.True(service.IsPortInUse(port));
        listener.Stop();
        Assert.False(service.IsPortInUse(port));
    }

    [Fact]
    public void RandomPortHonoursEachExclusion()
    {
        var service = new PortService();

        // Ten exclusions starting at 50000 leave only 50010, which shows the upper bound is
        // inclusive.
        Assert.Equal(50010, service.RandomPort(null, 50000, 50010, excludedCustomPorts: Enumerable.Range(50000, 10).ToArray()));
        // Excluding well-known ports removes 1000 to 1023, which leaves 1024.
        Assert.Equal(1024, service.RandomPort(null, 1000, 1024, excludeWellKnownPorts: true, excludeRegisteredPorts: false));
        // Excluding registered ports removes 1024 and leaves 1023; the next line shows that 49152
        // lies outside that set.
        Assert.Equal(1023, service.RandomPort(null, 1023, 1024, excludeWellKnownPorts: false, excludeRegisteredPorts: true));
        Assert.Equal(49152, service.RandomPort(null, 49000, 49152, excludeWellKnownPorts: false, excludeRegisteredPorts: true));
        Assert.Equal(-1, service.RandomPort(null, 50000, 50000, excludedCustomPorts: new[] { 50000 }));
        // When no range is given, the result falls between 49152 and 65535.
        Assert.InRange(service.RandomPort(null), 49152, 65535);
    }

    [Fact]
    public void RandomPortSkipsPortsInUseOnlyWhenAsked()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var service = new PortService();

        // A port with a listener is still returned unless checkPortInUse asks for the check.
        Assert.Equal(port, service.RandomPort(null, port, port, false, false));
        Assert.Equal(-1, service.RandomPort(null, port, port, false, false, checkPortInUse: true));
        listener.Stop();
    }

    [Fact]
    public void RandomPortAvoidsTheOpenedSessionsPorts()
    {
        var engine = Engine();
        var entry = Entry(ConnectionType.RemoteDesktop, "127.0.0.1", 50001);
        ActionService.OpenConnection(engine, entry, new OpenConnectionParameter());
        var service = new PortService();

        // Port 50001 belongs to the opened session, so 50002 is chosen instead.
        Assert.Equal(50002, service.RandomPort(engine, 50001, 50002));
        Assert.Equal(50001, service.RandomPort(engine, 50001, 50001, excludeSessionsPorts: false));
        // A separate OpenedConnectionService instance closes the session, and RandomPort then sees
        // the port as free.
        new OpenedConnectionService().Close(engine, entry.ID);
        Assert.Equal(50001, service.RandomPort(engine, 50001, 50001));
    }
}
