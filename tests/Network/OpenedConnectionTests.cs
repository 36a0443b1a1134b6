using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Services;
using Xunit;

namespace Daldevel.Tests.Network;

public class OpenedConnectionTests
{
    private static ConnectionWatcher Open(Connection entry)
    {
        var watcher = new ConnectionWatcher(null, new ConnectionResult { Connection = entry });
        new OpenedConnectionService().AddOpenedConnection(watcher);
        return watcher;
    }

    [Fact]
    public void WatchedSessionIsFoundFocusedListedAndClosed()
    {
        var service = new OpenedConnectionService();
        var entry = new Connection { Name = "Server", ConnectionType = ConnectionType.RemoteDesktop, Url = "127.0.0.1" };
        var other = new Connection { Name = "Other", ConnectionType = ConnectionType.VNC };
        var watcher = Open(entry);
        var focused = 0;
        watcher.Focused += (sender, args) => focused++;

        Assert.Same(watcher, service.Find(entry.ID));
        Assert.Same(watcher, service.FindByConnectionType(entry.ID, ConnectionType.RemoteDesktop));
        Assert.Null(service.FindByConnectionType(entry.ID, ConnectionType.VNC));
        Assert.True(service.IsOpened(null, entry));
        Assert.False(service.IsOpened(null, other));
        Assert.Same(entry, service.LastOpenConnection);
        Assert.True(service.Focus(entry.ID, ConnectionType.RemoteDesktop, "Tabs 2"));
        Assert.False(service.Focus(entry.ID, ConnectionType.VNC, "Tabs 2"));
        Assert.Equal(1, focused);
        var listed = Assert.Single(service.GetOpenedConnections(null), opened => opened.ConnectionID == entry.ID);
        Assert.Equal(("Server", ConnectionType.RemoteDesktop, "Tabs 2"), (listed.ConnectionName, listed.ConnectionType, listed.GroupName));

        service.Close(null, entry.ID);
        Assert.True(watcher.IsClosed);
        Assert.Null(service.Find(entry.ID));
        Assert.False(service.IsOpened(null, entry));
        Assert.False(service.Focus(entry.ID, ConnectionType.RemoteDesktop, null));
        service.ClearLastOpenConnection();
        Assert.Null(service.LastOpenConnection);
    }

    [Fact]
    public void TypeCheckAndEntryUpdatesFollowTheEntry()
    {
        var service = new OpenedConnectionService();
        var entry = new Connection { Name = "Old name", ConnectionType = ConnectionType.RemoteDesktop };
        Open(entry);
        service.UpdateOpenedConnections();
        Assert.True(service.IsCurrent);

        var saved = entry.Copy();
        saved.Name = "New name";
        saved.ConnectionType = ConnectionType.VNC;
        service.UpdateConnectionInfo(saved);
        Assert.False(service.IsCurrent);
        Assert.True(service.IsOpened(null, saved));
        Assert.False(service.IsOpened(null, saved, checkForConnectionType: true));
        Assert.Same(saved, service.LastOpenConnection);
        Assert.Contains(service.OpenedConnections, opened => opened.ConnectionName == "Old name");

        service.UpdateOpenedConnections();
        Assert.True(service.IsCurrent);
        Assert.Contains(service.OpenedConnections, opened => opened.ConnectionName == "New name" && opened.ConnectionType == ConnectionType.RemoteDesktop);
        service.Close(null, entry.ID);
        service.UpdateOpenedConnections();
        Assert.DoesNotContain(service.OpenedConnections, opened => opened.ConnectionID == entry.ID);
    }

    [Fact]
    public void MultipleSessionsOnlyWhenTheEntryAllowsThem()
    {
        var service = new OpenedConnectionService();
        Assert.False(service.AllowMultipleConnection(new Connection()));
        Assert.True(service.AllowMultipleConnection(new Connection { AllowMultipleConnection = true }));
        Assert.False(service.AllowMultipleConnection(null));
    }
}
