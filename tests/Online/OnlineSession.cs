using Daldevel.Online.Loopback;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.Tests.Online;

/// <summary>
/// A temporary config folder, the loopback online service (a valid user "ann" with two drive data
/// sources, a locked, an unapproved one, one that needs an application password), an XML data
/// source's engine, and the console the UI talks through: answers to feed, output to read.
/// </summary>
public sealed class OnlineSession : IDisposable
{
    private readonly ConfigFolder config = new();
    private readonly TextWriter previousOut = Console.Out;
    private readonly TextReader previousIn = Console.In;

    public OnlineSession()
    {
        Service.AddUser("ann", "pw-ann").DriveDataSources.AddRange(new[] { "Team", "Lab" });
        Service.AddUser("lee", "pw-lee", OnlineUserState.LockedOut);
        Service.AddUser("kim", "pw-kim", OnlineUserState.NotApproved);
        Service.AddUser("sam", "pw-sam", applicationPassword: "app-sam");
        DataSource = new BaseConnectionDataSource { Name = "Local", DataSourceType = DataSourceType.Xml, FileName = Path.Combine(config.Path, "local.xml"), BackupPassword = "backup-secret" };
        Engine = new ConnectionEngine(DataSource);
        Console.SetOut(Output);
        Answer();
    }

    public LoopbackOnlineService Service { get; } = LoopbackOnlineService.Start(BusinessResources.DataSourceType_DOD);

    public BaseConnectionDataSource DataSource { get; }

    public ConnectionEngine Engine { get; }

    public StringWriter Output { get; } = new();

    /// <summary>The lines the user types next (each prompt reads its text, then its button: empty is the default).</summary>
    public static void Answer(params string[] lines)
    {
        Console.SetIn(new StringReader(string.Join("\n", lines) + (lines.Length > 0 ? "\n" : string.Empty)));
    }

    /// <summary>The answers to the login prompt: the user name as offered, then the password.</summary>
    public static void AnswerLogin(string password)
    {
        Answer("", "", password, "");
    }

    public DaldevelOnlineDriveManager Drive(string userName, string applicationPassword = null, string serverUrl = null, bool alwaysAskForPassword = false)
    {
        return new DaldevelOnlineDriveManager(Engine, userName, serverUrl ?? Service.Url, alwaysAskForPassword, applicationPassword);
    }

    public void Dispose()
    {
        CloudManager.OnlineAccount = null;
        Console.SetOut(previousOut);
        Console.SetIn(previousIn);
        Service.Dispose();
        config.Dispose();
    }
}
