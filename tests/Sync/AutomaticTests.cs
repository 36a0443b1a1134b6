/*
 * Checks the automatic synchronization pass. SynchronizeAll runs the automatic synchronizers of
 * the shared, user and global repositories only when synchronization is enabled, the data source
 * is online and the role is allowed. A source that fails is reported on the console unless it is
 * silent, and the rest of the pass still runs. Tick starts a pass only after enough ticks, or when
 * forced refresh is on. Runs are observed through GetLastSynchronizationDate and the Running flag,
 * with WaitForRun, WaitFor or a sleep used because passes finish later than the call that starts
 * them.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Tests.Application;
using Xunit;
using static Daldevel.Tests.Sync.SyncData;

namespace Daldevel.Tests.Sync;

public class AutomaticTests
{
    [Fact]
    public void SynchronizeAllRunsTheAutomaticSynchronizersOfTheSharedUserAndGlobalRepositoriesWhenAllowed()
    {
        using var folder = new ConfigFolder();
        var engine = OpenEngine(folder.Path);
        // The user and global engines are opened on their own files but given the main data
        // source's ID, and the global engine is linked from both the main engine and the user
        // engine.
        engine.PrivateEngine = OpenEngine(folder.Path, "user.xml", engine.DataSource.ID);
        engine.UserEngine.RepositoryID = "user";
        engine.UserEngine.GlobalEngine = engine.GlobalEngine = OpenEngine(folder.Path, "global.xml", engine.DataSource.ID);
        engine.GlobalEngine.RepositoryID = "global";
        var shared = Directory(engine, folder.Path);
        // Created with false, so this synchronizer is expected to be skipped even by the pass that
        // runs.
        var manual = Directory(engine, folder.Path, false);
        var user = Directory(engine.UserEngine, folder.Path);
        var global = Directory(engine.GlobalEngine, folder.Path);

        // Each of the next four passes is blocked by a different condition: synchronization
        // disabled, the data source offline, a non-administrator role, and finally execution
        // switched off while non-administrators are allowed.
        SyncTypeManager.Disabled = true;
        SyncTypeManager.SynchronizeAll(engine);
        SyncTypeManager.Disabled = false;
        engine.DataSource.IsOffline = true;
        SyncTypeManager.SynchronizeAll(engine);
        engine.DataSource.IsOffline = false;
        engine.Role.IsAdministrator = false;
        SyncTypeManager.SynchronizeAll(engine);
        OptionManager.Options.SynchronizerEnableExecution = false;
        engine.DataSourceSettings.EnableSynchronizationByNonAdministrators = true;
        SyncTypeManager.SynchronizeAll(engine);
        // Waits half a second so that any pass started by the calls above would have had time to
        // record a date.
        Thread.Sleep(500);
        Assert.Null(SyncTypeManager.GetLastSynchronizationDate(shared.ID));

        // Execution is switched back on and the administrator role restored, so this pass runs.
        // The test waits for the global synchronizer before checking all three.
        OptionManager.Options.SynchronizerEnableExecution = engine.Role.IsAdministrator = true;
        SyncTypeManager.SynchronizeAll(engine);
        WaitForRun(global);

        Assert.All(new[] { shared, user, global }, s => Assert.NotNull(SyncTypeManager.GetLastSynchronizationDate(s.ID)));
        Assert.Null(SyncTypeManager.GetLastSynchronizationDate(manual.ID));
        // Each repository ends with exactly one remote-desktop entry from its synchronizer.
        Assert.All(new[] { engine, engine.UserEngine, engine.GlobalEngine }, e => Assert.Single(Stored(e, ConnectionType.RemoteDesktop)));
    }

    [Fact]
    public void AnUnreadableSourceIsShownUnlessSilentAndTheRestOfThePassRuns()
    {
        using var folder = new ConfigFolder();
        var engine = OpenEngine(folder.Path);
        var missing = Path.Combine(folder.Path, "missing.json");
        // Points at a file that does not exist, so this source fails.
        Synchronizer(engine, SyncConnectionType.ActiveDirectory, null, missing, true);
        // A source whose content is not a list also fails, but IsSilent keeps its error off the
        // console.
        Synchronizer(engine, SyncConnectionType.Cloud, "EC2", Source(folder.Path, "not a list"), true).Sync.IsSilent = true;
        var last = Directory(engine, folder.Path);

        using var console = new ConsoleSession();
        SyncTypeManager.SynchronizeAll(engine);
        WaitForRun(last);

        // The message names the failing synchronizer type and, on a later line, the path of the
        // missing file.
        Assert.Matches($"Unable to execute Sync ActiveDirectory.*\\n.*{missing}", console.Output);
        Assert.DoesNotContain("Unable to execute Sync Cloud", console.Output);
        // The pass still reaches the last synchronizer and stores its single entry, named pc.
        Assert.Equal("pc", Assert.Single(Stored(engine, ConnectionType.RemoteDesktop)).Name);
    }

    [Fact]
    public void TickRunsOnceAfterThirtyTicksUntilResetAndTheTimerWhenForcedRefreshIsOn()
    {
        using var folder = new ConfigFolder();
        var engine = OpenEngine(folder.Path);
        var synchronizer = Directory(engine, folder.Path);
        // Reset clears the tick count, so the counts below start from zero.
        SyncTypeManager.Reset();

        void Ticks(int count)
        {
            for (var i = 0; i < count; i++)
            {
                SyncTypeManager.Tick(engine);
            }
        }

        // Thirty ticks are not enough to start a run; the thirty-first tick starts it.
        Ticks(30);
        Thread.Sleep(300);
        Assert.Null(SyncTypeManager.GetLastSynchronizationDate(synchronizer.ID));
        Ticks(1);
        WaitForRun(synchronizer);
        var first = SyncTypeManager.GetLastSynchronizationDate(synchronizer.ID);

        // After the first run, further ticks (62 here) start nothing until Reset is called.
        Ticks(62);
        Thread.Sleep(300);
        Assert.Equal(first, SyncTypeManager.GetLastSynchronizationDate(synchronizer.ID));

        SyncTypeManager.Reset();
        // After Reset, 31 ticks start one more run. The run is detected by a changed date with no
        // pass still running.
        Ticks(31);
        WaitFor(() => SyncTypeManager.GetLastSynchronizationDate(synchronizer.ID) != first && !SyncTypeManager.Running);
        var second = SyncTypeManager.GetLastSynchronizationDate(synchronizer.ID);

        // With the timer at 0 and forced refresh on, a run starts without any tick.
        OptionManager.Options.SynchronizerAutomaticRefreshTimer = 0;
        OptionManager.Options.SynchronizerForceAutomaticRefresh = true;
        WaitFor(() => SyncTypeManager.GetLastSynchronizationDate(synchronizer.ID) != second && !SyncTypeManager.Running);
        OptionManager.Options.SynchronizerForceAutomaticRefresh = false;
        // Repeated runs leave a single entry rather than adding duplicates.
        Assert.Single(Stored(engine, ConnectionType.RemoteDesktop));
    }
}
