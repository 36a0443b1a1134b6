/*
 * Tests the online drive manager's login against the loopback service from OnlineSession. Each
 * drive prompts on the console and reads the answers queued beforehand. A successful login opens a
 * session that the service counts. Listing drive data sources logs in when needed and gives
 * nothing when that login fails. Refused logins print their reason and leave no session.
 * Logoff(false) keeps the password for a later login through ICloudDataSource, while plain Logoff
 * and Dispose clear it.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Properties;
using Xunit;

namespace Daldevel.Tests.Online;

public sealed class OnlineDriveTests : IDisposable
{
    private readonly OnlineSession session = new();

    [Fact]
    public void AValidUserLogsInWithThePromptedPasswordAndListsItsDriveDataSources()
    {
        // Creating the drive reads nothing yet; the queued answers are consumed by the first call
        // that logs in.
        var drive = session.Drive("ann");
        OnlineSession.AnswerLogin("pw-ann");

        // GetDriveDataSources logs in on its own, as IsLogged being true afterward shows.
        var dataSources = drive.GetDriveDataSources();

        // The names come back in the order the service registered them for this user.
        Assert.Equal(new[] { "Team", "Lab" }, dataSources.Select(d => d.Name));
        Assert.True(drive.IsLogged);
        Assert.Equal("ann", drive.UserName);
        // Once logged in, a further login gives the same working client.
        Assert.NotNull(drive.Login(session.Engine, false, null));
    }

    /// <summary>
    /// The cases are a locked user, an unapproved user, an unknown user, a wrong password, and
    /// valid credentials paired with a data source name the service doesn't know, passed as Login's
    /// third argument.
    /// </summary>
    [Theory]
    [InlineData("lee", "pw-lee", null, "The user is locked.")]
    [InlineData("kim", "pw-kim", null, "The user is not approved.")]
    [InlineData("bob", "pw-bob", null, "The user is not found.")]
    [InlineData("ann", "wrong", null, "Invalid user name or password, please verify your credentials.")]
    [InlineData("ann", "pw-ann", "Elsewhere", "The data source is invalid or has been deleted.")]
    public void EachRefusedLoginShowsItsMessageAndGivesNoClient(string userName, string password, string source, string message)
    {
        var drive = session.Drive(userName);
        OnlineSession.AnswerLogin(password);

        Assert.Null(drive.Login(session.Engine, true, source));

        Assert.Contains(message, session.Output.ToString());
        Assert.False(drive.IsLogged);
        // After a refusal the service must hold no open session.
        Assert.Equal(0, session.Service.SessionCount);
    }

    [Fact]
    public void TheApplicationPasswordIsSentWithTheLogin()
    {
        // The second argument supplies the application password the loopback service requires for
        // this user.
        var drive = session.Drive("sam", "app-sam");
        OnlineSession.AnswerLogin("pw-sam");

        Assert.NotNull(drive.Login(session.Engine, false, BusinessResources.DataSourceType_DOD));
        Assert.True(drive.IsLogged);
    }

    [Fact]
    public void AnEmptyServerUrlGivesNoClientWithoutAsking()
    {
        // An empty server URL makes Login return null before any prompt, so the output stays empty
        // even though answers are queued.
        var drive = session.Drive("ann", serverUrl: string.Empty);
        OnlineSession.AnswerLogin("pw-ann");

        Assert.Null(drive.Login(session.Engine, true, null));
        Assert.Empty(session.Output.ToString());
    }

    [Fact]
    public void AFailedLoginListsNoDriveDataSources()
    {
        var drive = session.Drive("ann");
        OnlineSession.AnswerLogin("wrong");

        Assert.Empty(drive.GetDriveDataSources());
    }

    [Fact]
    public void LogoffEndsTheSessionAndTheInterfaceLoginReusesTheStoredCredentials()
    {
        var drive = session.Drive("ann");
        OnlineSession.AnswerLogin("pw-ann");
        drive.GetDriveDataSources();

        // Logoff(false) ends the session but keeps the credentials, which the interface login
        // below reuses with no answers typed.
        drive.Logoff(false);
        Assert.False(drive.IsLogged);
        Assert.Equal(0, session.Service.SessionCount);

        OnlineSession.Answer();
        ((ICloudDataSource)drive).Login();
        Assert.True(drive.IsLogged);
        Assert.Equal(1, session.Service.SessionCount);

        // Plain Logoff also forgets the stored password.
        drive.Logoff();
        Assert.False(drive.IsLogged);
        Assert.Null(drive.Password);
        Assert.Equal(0, session.Service.SessionCount);
    }

    [Fact]
    public void AlwaysAskingForThePasswordPromptsDespiteStoredCredentials()
    {
        // With alwaysAskForPassword set, the stored password is ignored, so the later login reads
        // the wrong password queued for it and fails.
        var drive = session.Drive("ann", alwaysAskForPassword: true);
        OnlineSession.AnswerLogin("pw-ann");
        drive.GetDriveDataSources();
        drive.Logoff(false);

        OnlineSession.AnswerLogin("wrong");
        ((ICloudDataSource)drive).Login();

        Assert.False(drive.IsLogged);
    }

    [Fact]
    public void DisposeDropsTheClient()
    {
        var drive = session.Drive("ann");
        OnlineSession.AnswerLogin("pw-ann");
        drive.GetDriveDataSources();

        // After Dispose, listing gives nothing and the password is cleared.
        drive.Dispose();

        Assert.Empty(drive.GetDriveDataSources());
        Assert.Null(drive.Password);
    }

    public void Dispose()
    {
        session.Dispose();
    }
}
