/*
 * Tests synchronizer runs from start to finish. Each run goes through the action service in
 * synchronize mode and then waits on console output for the closing OK line, and results are read
 * back from the saved XML file. Settings changed between runs are changed on the in-memory
 * synchronizer entry that is passed to the next run. Other tests call SyncTypeManager directly to
 * check the result message, the rights needed to start a run, the guard against starting a running
 * synchronizer again, and leaving the application loop after a run.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Tests.Application;
using Xunit;
using static Daldevel.Tests.Sync.SyncData;

namespace Daldevel.Tests.Sync;

public class SynchronizeTests
{
    private static string Run(ConnectionEngine engine, Connection synchronizer, params string[] answers)
    {
        using var console = new ConsoleSession(answers);
        Daldevel.RemoteDesktopManager.Kernel.ActionService.ExecuteEntry(engine, synchronizer, OpenConnectionMode.Synchronize);
        // Returns once the output shows a Synchronizer or No new line followed later by ") OK";
        // (?s) lets the match span lines.
        WaitFor(() => System.Text.RegularExpressions.Regex.IsMatch(console.Output, @"(?s)\] (Synchronizer|No new).*\) OK"));
        return console.Output;
    }

    [Fact]
    public void ADirectorySynchronizerAddsUpdatesExpiresAndMovesRdpEntries()
    {
        using var folder = new ConfigFolder();
        var engine = OpenEngine(folder.Path);
        var computers = new[] { new { Name = "pc1", Address = "10.0.0.1" }, new { Name = "pc2", Address = "10.0.0.2" }, new { Name = "pc3", Address = "10.0.0.3" } };
        var synchronizer = Synchronizer(engine, SyncConnectionType.ActiveDirectory, null, Source(folder.Path, computers));
        synchronizer.Sync.EntryMismatchAction = SyncEntryMismatchAction.Expire;
        synchronizer.Sync.EntryMismatchExpirationMessage = "Left the directory";

        Run(engine, synchronizer);
        // Sorting by name makes the three entries pc1, pc2 and pc3, in that order.
        var entries = Stored(engine, ConnectionType.RemoteDesktop);
        Assert.Equal(new[] { "pc1", "pc2", "pc3" }, entries.Select(c => c.Name));
        // Each created entry records the synchronizer ID as its creation source and goes into the
        // destination group, which is also saved once as a group entry.
        Assert.All(entries, c => Assert.Equal((synchronizer.ID.ToString(), "Servers"), (c.CreationSource, c.Group)));
        Assert.Single(Stored(engine, ConnectionType.Group), g => g.Group == "Servers");

        synchronizer.Sync.Source = Source(folder.Path, new[] { computers[0], new { Name = "pc2", Address = "10.0.0.20" } });
        // The new source drops pc3 and changes the address of pc2; the expired entry is reported
        // before the updated one.
        Assert.Matches("(?s)Expired: pc3.*Updated: pc2", Run(engine, synchronizer));
        entries = Stored(engine, ConnectionType.RemoteDesktop);
        // Expiring pc3 clears its creation source and sets the configured status message.
        Assert.Equal(("10.0.0.1", "10.0.0.20", "", "Left the directory"), (entries[0].Url, entries[1].Url, entries[2].CreationSource, entries[2].StatusMessage));

        synchronizer.Sync.EntryMismatchAction = SyncEntryMismatchAction.Move;
        synchronizer.Sync.EntryMismatchDestinationGroup = "Retired";
        synchronizer.Sync.Source = Source(folder.Path, new[] { computers[0] });
        // pc2 is now missing from the source, so the Move action puts it under Retired.
        Assert.Contains("Moved: pc2 to Retired", Run(engine, synchronizer));
        entries = Stored(engine, ConnectionType.RemoteDesktop);
        // The moved entry's group nests the old group under the destination, and the entry no
        // longer counts as created by the synchronizer.
        Assert.Equal(("Retired\\Servers", ""), (entries[1].Group, entries[1].CreationSource));

        // A run over an unchanged source reports that nothing new was found.
        Assert.Contains("No new computer found.", Run(engine, synchronizer));
    }

    [Fact]
    public void ShowSyncResultTellsWhatChangedOrThatNothingWasFound()
    {
        var log = new SyncConnectionLog();
        using var console = new ConsoleSession();
        SyncTypeManager.ShowSyncResult(log, true, SyncConnectionType.Credential);
        SyncTypeManager.ShowSyncResult(log, false, SyncConnectionType.Credential);
        log.AddMessage("Added: db");
        SyncTypeManager.ShowSyncResult(log, false, SyncConnectionType.Credential);
        // With an empty log, the output opens with the informational no-new-credentials line; once
        // a message is logged, a Synchronizer heading comes before it.
        Assert.Matches(@"^\s*\[Informational\] No new credentials found\.(?s).*Synchronizer\s+Added: db", console.Output);
    }

    [Fact]
    public void AVaultSynchronizerAddsCredentialEntries()
    {
        using var folder = new ConfigFolder();
        var engine = OpenEngine(folder.Path);
        var items = new[] { new { Name = "db", UserName = "sa", Password = "s3cret" }, new { Name = "web", UserName = "admin", Password = "pa55" } };
        var synchronizer = Synchronizer(engine, SyncConnectionType.Credential, "Bitwarden", Source(folder.Path, items));

        Assert.Contains("Added: web", Run(engine, synchronizer));

        var credentials = Stored(engine, ConnectionType.Credential);
        // Each JSON item becomes a credential entry that carries its user name and password.
        Assert.Equal(new[] { ("db", "sa", "s3cret"), ("web", "admin", "pa55") }, credentials.Select(c => (c.Name, c.Credentials.UserName, c.Credentials.Password)));
    }

    [Fact]
    public void RightsDecideWhetherTheRunStarts()
    {
        using var folder = new ConfigFolder();
        var engine = OpenEngine(folder.Path);
        var synchronizer = Synchronizer(engine, SyncConnectionType.Cloud, "EC2", Source(folder.Path, new[] { new { Name = "vm", Address = "10.1.0.1", Platform = "linux" } }));
        engine.Role.IsAdministrator = false;

        using (var console = new ConsoleSession())
        {
            // The run is refused while the role is not an administrator; turning on
            // synchronization by non-administrators alone still ends in the unable-to-execute
            // message.
            SyncTypeManager.Synchronize(engine, synchronizer);
            engine.DataSourceSettings.EnableSynchronizationByNonAdministrators = true;
            SyncTypeManager.Synchronize(engine, synchronizer);
            Assert.Matches("(?s)only be started by an administrator.*Unable to execute the action", console.Output);
        }

        engine.Role.Rights.Add(SecurityRoleRight.Delegation);
        // With the delegation right, the run asks for temporary access, and the given answer
        // replies to that request.
        var output = Run(engine, synchronizer, "on call");
        Assert.Contains("Request temporary access to Sync Cloud", output);
        Assert.Contains("Added: vm", output);
        // The single cloud record is stored as one SSH shell entry.
        Assert.Single(Stored(engine, ConnectionType.SSHShell));
    }

    [Fact]
    public void ARunningSynchronizerIsNotStartedAgainAndAutoOpenModeExitsAfterTheRun()
    {
        using var folder = new ConfigFolder();
        var engine = OpenEngine(folder.Path);
        var synchronizer = Directory(engine, folder.Path, false);
        synchronizer.Sync.IsSilent = true;

        // Marking the ID as running makes Synchronize skip it, so after a short wait no
        // synchronization date exists; the ID is removed before the next step.
        SyncTypeManager.RunningSynchronizerIDs.Add(synchronizer.ID);
        SyncTypeManager.Synchronize(engine, synchronizer);
        Thread.Sleep(300);
        Assert.Null(SyncTypeManager.GetLastSynchronizationDate(synchronizer.ID));
        SyncTypeManager.RunningSynchronizerIDs.Remove(synchronizer.ID);

        var application = AppKit.NSApplication.SharedApplication;
        using var console = new ConsoleSession();
        using var input = new System.IO.Pipes.AnonymousPipeServerStream(System.IO.Pipes.PipeDirection.In);
        // Console input is a pipe that nothing writes to.
        Console.SetIn(new StreamReader(input));
        var loop = new Thread(application.Run) { IsBackground = true };
        loop.Start();
        WaitFor(() => application.IsRunning);
        // With close-on-disconnect set, finishing the run must end the application loop within 15
        // seconds. The flag is reset before the assert, so a failure does not leave it set for
        // other tests.
        AutoOpenManager.CloseOnDisconnnect = true;
        SyncTypeManager.Synchronize(engine, synchronizer);
        var exited = loop.Join(TimeSpan.FromSeconds(15));
        AutoOpenManager.CloseOnDisconnnect = false;
        Assert.True(exited);
    }
}
