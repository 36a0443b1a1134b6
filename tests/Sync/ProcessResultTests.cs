/*
 * Checks ProcessResult, which applies a finished synchronization result to the data source. Every
 * kind of change in a SyncConnectionAction is saved, traced and listed in one returned message.
 * Nothing is applied, and null is returned, while tasks remain, when the result has no actions, or
 * when it belongs to another data source. Entries are seeded directly into the data source, and
 * the outcome is read back with Stored.
 */
using System.Diagnostics;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Tests.Application;
using Xunit;
using static Daldevel.Tests.Sync.SyncData;

namespace Daldevel.Tests.Sync;

public class ProcessResultTests
{
    /// <summary>
    /// Saves a synced remote-desktop entry and returns the result of Copy. The test edits that copy
    /// and hands it to actions.
    /// </summary>
    private static Connection Entry(ConnectionEngine engine, string name, string group = "Servers", string parentId = null)
    {
        var connection = new Connection { Name = name, ConnectionType = ConnectionType.RemoteDesktop, Group = group, ParentID = parentId, CreationSource = "sync" };
        engine.DataSource.SaveConnection(connection);
        return connection.Copy();
    }

    /// <summary>
    /// Builds a result expecting the given number of tasks, optionally adds one action, then
    /// completes a single task. With more than one task, the result stays incomplete.
    /// </summary>
    private static SyncConnectionResult Result(int tasks, string dataSourceId, SyncConnectionAction action)
    {
        var result = new SyncConnectionResult(tasks, dataSourceId, null);
        if (action != null)
        {
            result.AddAction(action);
        }

        result.CompleteTask();
        return result;
    }

    [Fact]
    public void EachKindOfChangeIsSavedLoggedAndReportedInOneBatch()
    {
        using var folder = new ConfigFolder();
        var engine = OpenEngine(folder.Path);
        var synchronizer = Synchronizer(engine, SyncConnectionType.ActiveDirectory, null, null);
        // Moved entries go under this group, which turns A;B into Old\A;Old\B.
        synchronizer.Sync.EntryMismatchDestinationGroup = "Old";
        // With this VPN set on the synchronizer, the connection opened below is expected to be
        // closed by the time processing ends.
        synchronizer.VPN = new VPNConnection { Application = VPNApplication.WireGuard, Host = "vpn.local", Mode = VPNMode.AlwaysConnect, CloseMode = VPNCloseMode.Before };
        var group = new Connection { Name = "Servers", ConnectionType = ConnectionType.Group, Group = "Servers" };
        engine.DataSource.SaveConnection(group.Copy());
        var deleted = Entry(engine, "deleted");
        // A child of the deleted entry, which is expected to be removed along with it.
        Entry(engine, "sub", parentId: deleted.ID.ToString());
        var (moved, expired, updated, adopted) = (Entry(engine, "moved", "A;B"), Entry(engine, "expired"), Entry(engine, "updated"), Entry(engine, "adopted"));
        updated.Url = "10.0.0.2";
        // The group gets a fresh ID, yet only one group is stored afterwards, so adding it does
        // not create a second group.
        group.ID = Guid.NewGuid();
        var added = new Connection { Name = "new", ConnectionType = ConnectionType.RemoteDesktop, Group = "Servers" };
        var action = new SyncConnectionAction(synchronizer)
        {
            AddedItemIDConnections = new[] { adopted }, DeletedConnections = new[] { deleted }, MovedConnections = new[] { moved },
            ExpiredConnections = new[] { expired }, UpdatedConnections = new[] { updated }, NewConnections = new[] { added, group }
        };
        // One task, completed inside Result, so the result is ready to apply.
        var result = Result(1, ConnectionManager.DataSourceID, action);
        Vpn.VpnClient.Connect("WireGuard", "vpn.local");
        var log = new StringWriter();
        using var listener = new TextWriterTraceListener(log);
        // Trace output is captured so the per-change log lines can be counted.
        Trace.Listeners.Add(listener);

        using (new ConsoleSession())
        {
            var message = SyncTypeManager.ProcessResult(engine, result).Message;
            // The message has one line per changed entry, and the moved entry's line includes its
            // destination group. The group passed in NewConnections does not appear.
            Assert.Equal(new[] { "Taken over: adopted", "Deleted: deleted", "Moved: moved to Old", "Expired: expired", "Updated: updated", "Added: new" }, message.Split(Environment.NewLine));
        }

        Trace.Listeners.Remove(listener);
        // The six changes each produce one trace line containing "Connection: ".
        Assert.Equal(6, log.ToString().Split("Connection: ").Length - 1);
        var stored = Stored(engine, ConnectionType.RemoteDesktop).ToDictionary(c => c.Name);
        Assert.False(stored.ContainsKey("deleted") || stored.ContainsKey("sub"));
        // Moving an entry also clears its CreationSource.
        Assert.Equal(("Old\\A;Old\\B", ""), (stored["moved"].Group, stored["moved"].CreationSource));
        Assert.Equal(("{7B926104-9C7E-4c91-BDAC-DFCCC36B8D70}", "This entry is expired."), (stored["expired"].Status, stored["expired"].StatusMessage));
        Assert.Equal("10.0.0.2", stored["updated"].Url);
        // New entries get SaveCopyOnDisk as their offline action.
        Assert.Equal(OfflineAction.SaveCopyOnDisk, stored["new"].OfflineAction);
        Assert.Single(Stored(engine, ConnectionType.Group));
        Assert.False(Vpn.VpnClient.IsConnected("vpn.local"));
    }

    [Fact]
    public void NothingIsAppliedUntilEveryTaskIsCompleteWithActionsForTheCurrentRepository()
    {
        using var folder = new ConfigFolder();
        var engine = OpenEngine(folder.Path);
        var synchronizer = Synchronizer(engine, SyncConnectionType.ActiveDirectory, null, null);
        var action = new SyncConnectionAction(synchronizer) { NewConnections = new[] { new Connection { Name = "new", ConnectionType = ConnectionType.RemoteDesktop } } };

        var id = engine.DataSource.IDString;
        // Each result fails one condition: a second task still pending, no actions, or a different
        // data source ID. Each one yields null.
        Assert.All(new[] { Result(2, id, action), Result(1, id, null), Result(1, Guid.NewGuid().ToString(), action) }, r => Assert.Null(SyncTypeManager.ProcessResult(engine, r)));
        Assert.Empty(Stored(engine, ConnectionType.RemoteDesktop));
    }
}
