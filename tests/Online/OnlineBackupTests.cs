/*
 * Tests online backup and restore against the loopback service that OnlineSession starts. The
 * constructor logs in the valid user and publishes the client as CloudManager.OnlineAccount. It
 * then saves two connections in the local XML data source. Backup takes the serialized
 * connections, two counts and a manual flag, while history and restore are looked up by the data
 * source name "Local". Each test gets a fresh session, and disposing it also clears the online
 * account.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Xunit;

namespace Daldevel.Tests.Online;

public sealed class OnlineBackupTests : IDisposable
{
    private readonly OnlineSession session = new();
    private readonly OnlineBackupService service = new();

    public OnlineBackupTests()
    {
        // The answers must be queued before Login, because the login prompt reads them from the
        // console.
        OnlineSession.AnswerLogin("pw-ann");
        CloudManager.OnlineAccount = session.Drive("ann").Login(session.Engine, false, null);
        session.DataSource.SaveConnection(new Connection { Name = "Web server", ConnectionType = ConnectionType.RemoteDesktop, Url = "web01" });
        session.DataSource.SaveConnection(new Connection { Name = "Database", ConnectionType = ConnectionType.RemoteDesktop, Url = "db01" });
    }

    [Fact]
    public void TwoBackupsAppearInTheHistoryAndRestoringTheFirstGivesBackItsEntries()
    {
        // The history echoes 2 back as EntryCount and true as ManualBackup for this backup.
        var first = service.Backup(session.Engine, Entries(), 2, 2, true);
        // The edit to the database URL and the new Mail entry come after the first backup, so
        // restoring that backup must give back only the two original entries.
        var database = session.DataSource.Connections[1].Copy();
        database.Url = "db02";
        session.DataSource.SaveConnection(database);
        session.DataSource.SaveConnection(new Connection { Name = "Mail", ConnectionType = ConnectionType.RemoteDesktop, Url = "mail01" });
        var second = service.Backup(session.Engine, Entries(), 3, 3, false);

        var history = service.GetBackupHistory("Local");
        var restored = service.Restore(session.Engine, "Local", first.HistoryID);

        Assert.True(first.Success && second.Success);
        Assert.Equal(new[] { (first.HistoryID, 2, true), (second.HistoryID, 3, false) }, history.Select(h => (h.ID, h.EntryCount, h.ManualBackup)));
        Assert.Equal(new[] { ("Web server", "web01"), ("Database", "db01") }, restored.Select(c => (c.Name, c.Url)));
    }

    [Fact]
    public void RestoringWithTheWrongBackupPasswordShowsItsMessageAndGivesNoEntries()
    {
        var backup = service.Backup(session.Engine, Entries(), 2, 2, true);
        // Changing the backup password after the backup makes restore return null and print its
        // message to the captured output.
        session.DataSource.BackupPassword = "another";

        Assert.Null(service.Restore(session.Engine, "Local", backup.HistoryID));
        Assert.Contains("The backup password is invalid.", session.Output.ToString());
    }

    [Fact]
    public void AnEndedSessionLogsInAgainWithTheStoredCredentials()
    {
        service.Backup(session.Engine, Entries(), 2, 2, true);
        // Answer with no lines leaves the prompt nothing to read, so the history call can only
        // succeed by logging in again with the stored credentials, which leaves one session on the
        // service.
        session.Service.ExpireSessions();
        OnlineSession.Answer();

        Assert.Single(service.GetBackupHistory("Local"));
        Assert.Equal(1, session.Service.SessionCount);
    }

    [Fact]
    public void BackupsNeedALoggedInAccount()
    {
        // With no online account set, the history lookup throws InvalidOperationException instead
        // of returning an empty list.
        CloudManager.OnlineAccount = null;

        Assert.Throws<InvalidOperationException>(() => service.GetBackupHistory("Local"));
    }

    private string Entries()
    {
        // Serializes the data source's current connections into the string that Backup stores.
        return SerializationManager.SaveObjectToString(session.DataSource.Connections);
    }

    public void Dispose()
    {
        session.Dispose();
    }
}
