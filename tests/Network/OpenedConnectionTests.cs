/*
 * Tests OpenedConnectionService against sessions started with ActionService.OpenConnection, which
 * the service finds without being handed them. Sessions are matched by entry ID, connection type
 * and engine. The list built by UpdateOpenedConnections is a snapshot: saving an entry marks it
 * stale until it is refreshed.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Services;
using Xunit;
using static Daldevel.Tests.Entries.EntryData;

namespace Daldevel.Tests.Network;

public class OpenedConnectionTests
{
    [Fact]
    public void OpenedSessionIsFoundFocusedListedAndClosed()
    {
        var engine = Engine();
        var service = new OpenedConnectionService();
        var entry = Entry(ConnectionType.RemoteDesktop, "127.0.0.1");
        var other = Entry(ConnectionType.VNC, "127.0.0.1");
        Assert.True(ActionService.OpenConnection(engine, entry, new OpenConnectionParameter()).Success);
        var watcher = service.Find(entry.ID);
        var focused = 0;
        // Counts Focused events so the test can check that only a matching Focus call raises one.
        watcher.Focused += (sender, args) => focused++;

        Assert.Same(watcher, service.FindByConnectionType(entry.ID, ConnectionType.RemoteDesktop));
        Assert.Null(service.FindByConnectionType(entry.ID, ConnectionType.VNC));
        Assert.True(service.IsOpened(engine, entry));
        Assert.False(service.IsOpened(engine, other));
        // A different engine does not see the session, so IsOpened checks the engine as well as
        // the entry.
        Assert.False(service.IsOpened(Engine(), entry));
        Assert.Same(entry, service.LastOpenConnection);
        Assert.True(service.Focus(entry.ID, ConnectionType.RemoteDesktop, "Tabs 2"));
        // A type mismatch returns false and raises no event, which leaves the count at one.
        Assert.False(service.Focus(entry.ID, ConnectionType.VNC, "Tabs 2"));
        Assert.Equal(1, focused);
        var listed = Assert.Single(service.GetOpenedConnections(engine));
        Assert.Equal((entry.ID, "RemoteDesktop", "Tabs 2"), (listed.ConnectionID, listed.ConnectionName, listed.GroupName));

        // Closing marks the watcher closed and removes it from every lookup that follows.
        service.Close(engine, entry.ID);
        Assert.True(watcher.IsClosed);
        Assert.Null(service.Find(entry.ID));
        Assert.Empty(service.GetOpenedConnections(engine));
        Assert.False(service.Focus(entry.ID, ConnectionType.RemoteDesktop, null));
        service.ClearLastOpenConnection();
        Assert.Null(service.LastOpenConnection);
    }

    [Fact]
    public void SavedEntryReachesItsSessionsAndTheListOnUpdate()
    {
        var engine = Engine();
        var service = new OpenedConnectionService();
        var entry = Entry(ConnectionType.RemoteDesktop, "127.0.0.1");
        ActionService.OpenConnection(engine, entry, new OpenConnectionParameter());
        service.UpdateOpenedConnections();
        Assert.True(service.IsCurrent);

        var saved = entry.Copy();
        saved.Name = "New name";
        saved.ConnectionType = ConnectionType.VNC;
        // A saved copy with a new name and type marks the list stale and becomes
        // LastOpenConnection.
        service.UpdateConnectionInfo(saved);
        Assert.False(service.IsCurrent);
        Assert.True(service.IsOpened(engine, saved));
        // The session keeps its RemoteDesktop type, so a type check against the saved VNC entry
        // fails.
        Assert.False(service.IsOpened(engine, saved, checkForConnectionType: true));
        Assert.Same(saved, service.LastOpenConnection);
        // Until the refresh, the list still shows the name it had before.
        Assert.Contains(service.OpenedConnections, opened => opened.ConnectionID == entry.ID && opened.ConnectionName == "RemoteDesktop");

        service.UpdateOpenedConnections();
        // After the refresh the new name shows, while the type stays that of the running session.
        Assert.Contains(service.OpenedConnections, opened => opened.ConnectionName == "New name" && opened.ConnectionType == ConnectionType.RemoteDesktop);
        service.Close(engine, entry.ID);
        service.UpdateOpenedConnections();
        Assert.DoesNotContain(service.OpenedConnections, opened => opened.ConnectionID == entry.ID);
    }
}
